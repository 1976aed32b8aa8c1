/*
 * Keeps one AplicacaoXML object per process and refills it in place. The Aplicacao getter calls
 * consultaDados on first use, which either deserializes the stored XML or builds the default tree
 * with montaEstruturaAplicacaoPadrao. Both results go through saveValues, which copies them into
 * the shared object. retornaXml serializes a tree back to text. AtualizaCampoTela and
 * AtualizaCampoComando walk the whole tree and set one property by name on every node whose Codigo
 * matches. setCaminhoXML has to run before any default rebuild, or the file is looked up relative
 * to the working directory.
 */
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Torravo.TB.Negocio.Repositorio
{
    /// <summary>
    /// Singleton com a estrutura do menu (AplicacaoXML). A estrutura fica em PARAMETROS.ds_aplicacaoXML;
    /// vazia, ou com ckAtualiza = '1', vem do arquivo padrão da pasta dada em setCaminhoXML.
    /// </summary>
    public class ContextoAplicacaoXML
    {
        private const string ARQUIVO_PADRAO = "AplicacaoPadrao.xml";
        /// <summary>
        /// Static and set only through setCaminhoXML; a null value makes Path.Combine yield just
        /// "AplicacaoPadrao.xml", which is resolved against the process working directory.
        /// </summary>
        private static string _caminhoXML;
        /// <summary>
        /// Built eagerly, but the constructor only fills the three lists, so the database is first
        /// touched when Aplicacao or consultaDados runs.
        /// </summary>
        private static readonly ContextoAplicacaoXML _instance = new ContextoAplicacaoXML();
        /// <summary>
        /// One serializer for AplicacaoXML, shared by reading in consultaDados and
        /// montaEstruturaAplicacaoPadrao and by writing in retornaXml.
        /// </summary>
        private readonly XmlSerializer _serializador = new XmlSerializer(typeof(AplicacaoXML));
        /// <summary>
        /// Readonly, so every caller of Aplicacao holds this same object; saveValues changes its
        /// fields instead of replacing it, and earlier references see each reload.
        /// </summary>
        private readonly AplicacaoXML _aplicacao = new AplicacaoXML();

        private ContextoAplicacaoXML()
        {
            // Comandos configurados em outras telas (ParametrosPortal), que a árvore do menu não mostra.
            Comandos_Config = new List<string> { "Comando_informacoesContabeis", "Comando_Unidades_Gestoras", "Comando_ServidoresEfetivos" };
            TelasSomenteLeitura = new List<string> { "Comando_GestaoPessoas", "Tela_GestaoPessoas" };
            TelasCamposAdicionais = new List<string> { "Tela_BotaoDinamico11", "Tela_BotaoDinamico12", "Tela_BotaoDinamico13" };
        }

        public static ContextoAplicacaoXML Instance
        {
            get { return _instance; }
        }

        public static void setCaminhoXML(string caminhoXML)
        {
            _caminhoXML = caminhoXML;
        }

        /// <summary>
        /// Sempre o mesmo objeto; ainda não lido (ex.: um POST logo após reiniciar), é lido do banco.
        /// </summary>
        public AplicacaoXML Aplicacao
        {
            get
            {
                // A null Comandos is the "not loaded" marker; if the stored XML itself
                // deserializes with Comandos null, every read of this property queries the
                // database again.
                if (_aplicacao.Comandos == null) consultaDados();
                return _aplicacao;
            }
        }
        public List<string> Comandos_Config { get; set; }
        public List<string> TelasSomenteLeitura { get; set; }
        public List<string> TelasCamposAdicionais { get; set; }

        /// <summary>
        /// Relê a estrutura do banco e atualiza o mesmo objeto Aplicacao.
        /// </summary>
        public void consultaDados()
        {
            // Both start empty, so a Parametros table with no rows leads to the default structure
            // below.
            string xml = string.Empty;
            string ckAtualiza = string.Empty;
            using (var conexao = new Contexto())
            {
                // Only the first row returned is read; any further rows are ignored.
                var reader = conexao.ExecutaDr("SELECT ds_aplicacaoXML, ckAtualiza FROM Parametros");
                if (reader.Read())
                {
                    xml = reader["ds_aplicacaoXML"].ToString();
                    // Trimmed so padded text still matches, and compared below with both "1" and
                    // "True", the latter being how a bit column's bool value prints through
                    // ToString.
                    ckAtualiza = reader["ckAtualiza"].ToString().Trim();
                }
                reader.Close();
            }

            // Example: xml empty → default tree; xml present and ckAtualiza "0" → stored tree; xml
            // present and ckAtualiza "1" → default tree again. Nothing here writes back or clears
            // ckAtualiza, so while it stays set every call rebuilds from the file.
            if (string.IsNullOrWhiteSpace(xml) || ckAtualiza == "1" || ckAtualiza == "True")
            {
                saveValues(montaEstruturaAplicacaoPadrao());
            }
            else
            {
                using (var leitor = new StringReader(xml))
                {
                    saveValues((AplicacaoXML)_serializador.Deserialize(leitor));
                }
            }
        }

        public void saveValues(AplicacaoXML aplicacao)
        {
            // Passing the shared object itself (for example after editing Aplicacao directly)
            // needs no copy, since its fields already hold the values.
            if (aplicacao == _aplicacao) return;
            _aplicacao.Nome = aplicacao.Nome;
            _aplicacao.estruturaCorrigida = aplicacao.estruturaCorrigida;
            _aplicacao.Comandos = aplicacao.Comandos;
        }

        public string retornaXml(AplicacaoXML aplicacao)
        {
            var namespaces = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops the serializer from adding the
            // xmlns:xsi and xmlns:xsd attributes to the root.
            namespaces.Add(string.Empty, string.Empty);
            using (var texto = new StringWriter())
            {
                // Without the XML declaration the result is just the root element, in the same
                // form consultaDados can deserialize.
                using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    _serializador.Serialize(escritor, aplicacao, namespaces);
                }
                // Read only after the XmlWriter's using block has disposed it, which flushes its
                // buffered output into the StringWriter.
                return texto.ToString();
            }
        }

        /// <summary>
        /// Lê o menu padrão do arquivo e acrescenta as entradas de cada base de pessoal (área 1).
        /// </summary>
        public AplicacaoXML montaEstruturaAplicacaoPadrao()
        {
            AplicacaoXML aplicacao;
            // A missing file throws FileNotFoundException from here, and so also from
            // consultaDados and the Aplicacao getter.
            using (var arquivo = File.OpenRead(Path.Combine(_caminhoXML ?? string.Empty, ARQUIVO_PADRAO)))
            {
                aplicacao = (AplicacaoXML)_serializador.Deserialize(arquivo);
            }

            // First throws InvalidOperationException if the default file has no
            // Comando_GestaoPessoas, or no Comando_ServidoresEfetivos under it.
            Comando gestaoPessoas = aplicacao.Comandos.First(c => c.Codigo == "Comando_GestaoPessoas");
            Tela telasServidores = gestaoPessoas.SubComandos.First(c => c.Codigo == "Comando_ServidoresEfetivos").Tela;

            // Key is used as the base name (codes and screen names), Value as its caption; each
            // base adds one Comando and one screen chain.
            foreach (var bas in new UtilRepositorioADO().ListarTodasBasesProprietario(1))
            {
                string nomeBase = bas.Key;
                // Appended after the sub-commands that come from the file; each call starts from a
                // freshly deserialized tree, so repeated calls do not pile up entries.
                gestaoPessoas.SubComandos.Add(new Comando
                {
                    Codigo = nomeBase,
                    Descricao = bas.Value,
                    Titulo = bas.Value,
                    Exibir = true,
                    SubComandos = new List<Comando>
                    {
                        NovoComando("VerbaDescontosCd_" + nomeBase, "Código da verba de descontos", "0"),
                        NovoComando("VerbaDescontos13Cd_" + nomeBase, "Código da verba de descontos do 13º salário", "0"),
                        NovoComando("VerbaDescontosDs_" + nomeBase, "Descrição da verba de descontos", ""),
                        NovoComando("VerbaLiquidoDs_" + nomeBase, "Descrição da verba de salário líquido", ""),
                        // Mesmo código em todas as bases: o nó único da árvore (Salvar) atualiza todas.
                        NovoComando("SubComando_GestaoPessoasPermiteDownloadBD", "Permitir Download de banco de dados?", "")
                    }
                });

                // Cadeia de telas da base: cada uma é a primeira SubTela da anterior; o código fica no Titulo.
                Tela anterior = null;
                // Nine suffixes give a chain nine screens deep. For base "RH":
                // Tela_RH_ServidoresEfetivos goes under the ServidoresEfetivos screen,
                // Tela_RH_ServidoresComissionados under it, and so on down to
                // Tela_RH_TipoAtoCessao.
                foreach (var sufixo in new[] { "ServidoresEfetivos", "ServidoresComissionados", "ServidoresEstagiarios", "ServidoresTemporarios", "TipoAtoAdimissao", "TipoAtoNomeacao", "TipoAtoExoneracao", "TipoAtoDetalhamentoCargo", "TipoAtoCessao" })
                {
                    var tela = new Tela { Codigo = "Tela_" + nomeBase + "_" + sufixo, Titulo = "0", Exibir = true };
                    if (anterior == null) telasServidores.SubTelas.Add(tela); else anterior.SubTelas.Add(tela);
                    anterior = tela;
                }
            }

            return aplicacao;
        }

        private static Comando NovoComando(string codigo, string descricao, string titulo)
        {
            return new Comando { Codigo = codigo, Descricao = descricao, Titulo = titulo, Conteudo = string.Empty, Exibir = true };
        }

        /// <summary>
        /// Gathers the Tela of every command at any depth, expands each into its SubTelas tree, and
        /// updates every screen whose Codigo equals id; the object is changed in place.
        /// </summary>
        public void AtualizaCampoTela(ref AplicacaoXML aplicacao, string campo, string id, object valor)
        {
            foreach (var tela in Telas(Comandos(aplicacao.Comandos).Select(c => c.Tela)).Where(t => t.Codigo == id))
            {
                AtualizaCampo(tela, campo, valor);
            }
        }

        public AplicacaoXML AtualizaCampoComando(AplicacaoXML aplicacao, string campo, string id, object valor)
        {
            // Every match is updated, so SubComando_GestaoPessoasPermiteDownloadBD, repeated under
            // each base, changes in one call.
            foreach (var comando in Comandos(aplicacao.Comandos).Where(c => c.Codigo == id))
            {
                AtualizaCampo(comando, campo, valor);
            }
            return aplicacao;
        }

        private static IEnumerable<Comando> Comandos(IEnumerable<Comando> comandos)
        {
            // Depth-first: each command comes before its own sub-commands; a null list counts as
            // empty at any level.
            return (comandos ?? new List<Comando>()).SelectMany(c => new[] { c }.Concat(Comandos(c.SubComandos)));
        }

        private static IEnumerable<Tela> Telas(IEnumerable<Tela> telas)
        {
            // Unlike Comandos, there is no null guard here: a null SubTelas anywhere throws while
            // the sequence is enumerated.
            return telas.SelectMany(t => new[] { t }.Concat(Telas(t.SubTelas)));
        }

        private static void AtualizaCampo(object alvo, string campo, object valor)
        {
            // Case-sensitive lookup by exact property name; an unknown name gives null, and the
            // next line then throws NullReferenceException.
            var propriedade = alvo.GetType().GetProperty(campo);
            // Convert.ChangeType fits the value to the property's type, e.g. the string "true"
            // into a bool property; text that cannot be converted throws FormatException.
            propriedade.SetValue(alvo, valor == null ? null : Convert.ChangeType(valor, propriedade.PropertyType));
        }
    }
}
