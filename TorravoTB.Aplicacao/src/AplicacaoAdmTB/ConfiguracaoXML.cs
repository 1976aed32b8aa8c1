/*
 * Manages the portal's XML-backed application configuration by combining a repository of
 * AplicacaoXML entries, the shared ContextoAplicacaoXML singleton, and ADO helpers for database
 * bases and quick-access favorites. The constructor hands the XML path to the context's static
 * setter before any method here reads ContextoAplicacaoXML.Instance. Reads for the settings screen
 * (montaConfigSistema, loadAplicacaoXML) go through the repository. atualizaConfigSistema edits
 * the context's in-memory Aplicacao and writes it back through Salvar. Menu availability is
 * derived from database area codes, and checks such as VerificaConfiguracao consult both the
 * context's lists and the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class ConfiguracaoXML
    {
        /// <summary>
        /// Storage for AplicacaoXML entries; every save, delete and listing in this class goes
        /// through it.
        /// </summary>
        private readonly IRepositorio<AplicacaoXML> repositorio;
        /// <summary>
        /// Database helper that lists proprietary bases and area codes.
        /// </summary>
        private UtilRepositorioADO utilRepADO;
        /// <summary>
        /// Reads and writes the quick-access favorites record.
        /// </summary>
        private AcessoRapidoADO acessoADO;
        private AplicacaoXML _aplicacao;

        public ConfiguracaoXML(IRepositorio<AplicacaoXML> repo, string caminhoXML)
        {
            utilRepADO = new UtilRepositorioADO();
            acessoADO = new AcessoRapidoADO();
            repositorio = repo;
            // setCaminhoXML is called on the type, so the path is held by the context rather than
            // by this instance.
            ContextoAplicacaoXML.setCaminhoXML(caminhoXML);
        }

        public AplicacaoXML AtualizaCampoTela(AplicacaoXML app, string campo, string id, object valor)
        {
            // app is passed by ref, so if the context replaces the reference, the caller receives
            // the replacement through the return value.
            ContextoAplicacaoXML.Instance.AtualizaCampoTela(ref app, campo, id, valor);
            return app;
        }
        public AplicacaoXML AtualizaCampoComando(AplicacaoXML app, string campo, string id, object valor)
        {
            // Unlike AtualizaCampoTela, the context returns the updated entry itself instead of
            // updating a ref argument.
            return ContextoAplicacaoXML.Instance.AtualizaCampoComando(app, campo, id, valor);
        }
        public void Salvar(AplicacaoXML entidade)
        {
            repositorio.Salvar(entidade);
        }
        public void Excluir(string idEntidade)
        {
            repositorio.Excluir(idEntidade);
        }
        public void RestauraConfiguracoes()
        {
            // Overwrites the stored configuration with the default structure built by the context.
            repositorio.Salvar(ContextoAplicacaoXML.Instance.montaEstruturaAplicacaoPadrao());
        }

        public void RestauraConfiguracoesParametrosMenu()
        {
        }

        public bool VerificaConfiguracao(string idCampo)
        {
            bool temConfig = false;
            temConfig = ContextoAplicacaoXML.Instance.Comandos_Config.Contains(idCampo);

            if(!temConfig)
            {
                // Fallback: an id missing from the context's config list still counts as
                // configured when it equals the key of a base returned for owner 1.
                List<KeyValuePair<string, string>> bases = utilRepADO.ListarTodasBasesProprietario(1);
                foreach (var b in bases)
                {
                    if (b.Key.Equals(idCampo)) return true;
                }
            }

            return temConfig;
        }

        public bool VerificaComandoTelaEditavel(string idItem)
        {
            // An item is editable unless its id appears in the context's read-only screen list.
            return !ContextoAplicacaoXML.Instance.TelasSomenteLeitura.Contains(idItem);
        }

        public IEnumerable<KeyValuePair<string, string>> ListarComandosHabilitados()
        {
            // A set, so a command/subcommand pair added by several areas appears only once, since
            // the pairs compare by key and value.
            HashSet<KeyValuePair<string, string>> paiFilhos = new HashSet<KeyValuePair<string, string>>();
            List<int> areas = utilRepADO.ListarTodasAreasBases();
            foreach (var item in areas)
            {
                // Area codes without a case here, such as 5, add nothing.
                switch(item)
                {
                        case 1:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_GestaoPessoas", ""));
                                break;
                        case 2:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Contratos"));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Licitacoes"));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Fornecedores"));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Produtos"));
                                break;
                        case 3:
                                // Area 3 drops any Receitas pairs already added by area 4 and
                                // keeps a single entry with no subcommand; e.g. with areas [4, 3],
                                // area 4 adds Receitas with two subcommands, then area 3 replaces
                                // both with (Comando_Receitas, "").
                                paiFilhos.RemoveWhere(i => i.Key.Equals("Comando_Receitas"));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Receitas", ""));
                                break;
                        case 4:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_TransferenciasFinanceiras", ""));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_TransferenciasVoluntarias", ""));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Despesas", ""));
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Credores", ""));

                                // Receitas subcommands are added only when area 3 has not already
                                // placed a Receitas entry; with areas [3, 4] the empty entry stays
                                // alone, so together with case 3 the result does not depend on the
                                // order of areas.
                                if(paiFilhos.Where(i => i.Key.Equals("Comando_Receitas")).Count() == 0)
                                {
                                    paiFilhos.Add(new KeyValuePair<string, string>("Comando_Receitas", "SubComando_ArrecadacaoReceita"));
                                    paiFilhos.Add(new KeyValuePair<string, string>("Comando_Receitas", "SubComando_ReceitasDiarias"));
                                }
                                break;

                        case 6:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Estoque"));
                                break;

                        case 7:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Patrimonio"));
                                break;

                        case 8:
                                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Administracao", "SubComando_Frotas"));
                                break;
                }
            }

                // These seven commands are added regardless of areas, so an empty area list still
                // returns them.
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_AcessoInformacao", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_Publicacoes", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_informacoesContabeis", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_DadosAbertos", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_BotaoDinamico11", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_BotaoDinamico12", ""));
                paiFilhos.Add(new KeyValuePair<string, string>("Comando_BotaoDinamico13", ""));

            return paiFilhos;
        }

        public bool VerificaPossuiConfigAdicional(string codigo)
        {
            return ContextoAplicacaoXML.Instance.TelasCamposAdicionais.Contains(codigo);
        }

        public IEnumerable<AplicacaoXML> ListarTodos()
        {
            // Caches the first entry in _aplicacao, then reads the repository a second
            // time for the result.
            _aplicacao = repositorio.ListarTodos().FirstOrDefault();
            return this.repositorio.ListarTodos();
        }

        public AplicacaoXML ListarPorId(string id)
        {
            return null;
        }

        public AplicacaoXML loadAplicacaoXML()
        {
            // Goes through ListarTodos, so it also refreshes _aplicacao; returns null when the
            // repository holds no entry.
            return ListarTodos().FirstOrDefault();
        }

        public void atualizaConfigSistema(ConfigAplicacaoXML config)
        {
            // Works on the context's in-memory Aplicacao, not the repository copy that
            // montaConfigSistema reads; the changes persist only through the Salvar call at the
            // end.
            AplicacaoXML app = ContextoAplicacaoXML.Instance.Aplicacao;

            // Expects the informacoesContabeis command and its four subcommands to exist; a
            // missing one makes the matching assignment below throw NullReferenceException.
            Comando comContabil = app.Comandos.Where(t => t.Codigo.Equals("Comando_informacoesContabeis")).FirstOrDefault();
            Comando contabilExiste = comContabil.SubComandos.Where(c => c.Codigo.Equals("SubComando_informacoesContabeisExiste")).FirstOrDefault();
            contabilExiste.Exibir = config.possuiTelNet;

            Comando contabilEndereco = comContabil.SubComandos.Where(c => c.Codigo.Equals("SubComando_informacoesContabeisEndereco")).FirstOrDefault();
            contabilEndereco.Conteudo = config.endereco;

            Comando contabilMsg = comContabil.SubComandos.Where(c => c.Codigo.Equals("SubComando_informacoesContabeisMensagem")).FirstOrDefault();
            contabilMsg.Conteudo = config.msgContabil;

            Comando contabilTipo = comContabil.SubComandos.Where(c => c.Codigo.Equals("SubComando_informacoesContabeisTipo")).FirstOrDefault();
            contabilTipo.Conteudo = config.textoLegal;

            // *** Faz a configuração das unidades gestoras.
            if (config.unidades != null)
            {
                // Unit screens form a chain linked through each screen's first SubTela; this
                // command and subcommand must exist whenever unidades is non-null.
                Comando comandoUG = app.Comandos.Where(t => t.Codigo.Equals("Comando_Unidades_Gestoras")).FirstOrDefault().SubComandos.Where(c => c.Codigo.Equals("SubComando_Unidades_Gestoras")).FirstOrDefault();
                foreach (UnidadesGestora uG in config.unidades)
                {
                    //Verifica se o código é equivalente ao código de unidade gestora do array atual.
                    Tela telaAux = comandoUG.Tela;
                    // Each unit walks the chain from its head and stops at the first screen with a
                    // matching Codigo; an id with no match changes nothing.
                    while (telaAux != null)
                    {
                        if (telaAux.Codigo.Equals(uG.id))
                        {
                            telaAux.Exibir = uG.visivel;
                            // Setting telaAux to null and continuing ends the loop right after the
                            // match.
                            telaAux = null;
                            continue;
                        }

                        telaAux = telaAux.SubTelas.FirstOrDefault();
                    }
                }
            }
            Salvar(app);
        }

        public void SalvarFavoritos(IEnumerable<string> v)
        {
            // ToList enumerates v once, here, into the new list stored as the favorites.
            acessoADO.Salvar(new AcessoRapidoSistema()
            {
                ComandosFavoritos = v.ToList()
            });
        }

        public AcessoRapidoSistema ListarFavoritos()
        {
            // Returns the first favorites record, or the default when none is stored.
            return acessoADO.ListarTodos().FirstOrDefault();
        }

        public ConfigAplicacaoXML montaConfigSistema()
        {
            // The fields mirror atualizaConfigSistema: possuiTelNet maps to Exibir of the Existe
            // subcommand, while endereco, msgContabil and textoLegal map to Conteudo of the
            // Endereco, Mensagem and Tipo subcommands.
            AplicacaoXML app = loadAplicacaoXML();

            Comando comContabil = app.Comandos.Where(t => t.Codigo.Equals("Comando_informacoesContabeis")).FirstOrDefault();
            ConfigAplicacaoXML config = new ConfigAplicacaoXML();
            config.possuiTelNet = comContabil.SubComandos.Where(t => t.Codigo.Equals("SubComando_informacoesContabeisExiste")).FirstOrDefault().Exibir;
            config.endereco = comContabil.SubComandos.Where(t => t.Codigo.Equals("SubComando_informacoesContabeisEndereco")).FirstOrDefault().Conteudo;
            config.msgContabil = comContabil.SubComandos.Where(t => t.Codigo.Equals("SubComando_informacoesContabeisMensagem")).FirstOrDefault().Conteudo;
            config.textoLegal = comContabil.SubComandos.Where(t => t.Codigo.Equals("SubComando_informacoesContabeisTipo")).FirstOrDefault().Conteudo;
            config.unidades = new List<UnidadesGestora>();

            // The unit list stays empty when the Unidades_Gestoras command is absent or has no
            // subcommands.
            if (app.Comandos.Where(t => t.Codigo.Equals("Comando_Unidades_Gestoras")).FirstOrDefault() != null)
            {
                if (app.Comandos.Where(t => t.Codigo.Equals("Comando_Unidades_Gestoras")).FirstOrDefault().SubComandos.Count > 0)
                {
                    Comando comandoUG = app.Comandos.Where(t => t.Codigo.Equals("Comando_Unidades_Gestoras")).FirstOrDefault().SubComandos.Where(s => s.Codigo.Equals("SubComando_Unidades_Gestoras")).FirstOrDefault();
                    Tela telaAux = comandoUG.Tela;
                    // Builds one entry per screen, following the chain through each screen's first
                    // SubTela in order.
                    while (telaAux != null)
                    {
                        // UG a ser preenchida.
                        UnidadesGestora uG = new UnidadesGestora();
                        // The display name joins code and title, e.g. Codigo "A" and Titulo "B"
                        // give "A - B".
                        uG.nome = telaAux.Codigo + " - " + telaAux.Titulo;
                        uG.visivel = telaAux.Exibir;
                        uG.id = telaAux.Codigo;
                        config.unidades.Add(uG);

                        telaAux = telaAux.SubTelas.FirstOrDefault();
                    }
                }
            }

            return config;
        }


    }
}
