/*
 * Drives the menu configuration screen of AplicacaoXMLController from end to end: the tree it
 * builds, saving an edited tree in the JSON shape the page posts, restoring the defaults, and the
 * entries that a registered personnel database adds. Arvore reads the tree model from the
 * MenusAplicacaoXML view, and No finds a node in it by code. Salva sends the edited tree back
 * through Json and Salvar. Tests call RestauraPadrao first and delete their rows in finally
 * blocks, because the menu state and the DBDESTINO registrations stay in the shared database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Controllers;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Repositorio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Configuração do menu (JOBS #11): a árvore de AplicacaoXMLController, o Salvar com o jsonRep que a
    /// tela monta, a restauração do padrão e as entradas das bases de pessoal (ContextoAplicacaoXML).
    /// </summary>
    public class MenuTests
    {
        private static KendoTreeViewStrut Arvore()
        {
            return (KendoTreeViewStrut)((ViewResult)Ambiente.Prepara(new AplicacaoXMLController()).MenusAplicacaoXML()).Model;
        }

        /// <summary>
        /// Searches depth-first, visiting a node's children before its later siblings. A node id is
        /// a code followed by '*' and more, and only the part before the first '*' is compared.
        /// Returns null when no node matches, which the tests use to assert that an entry is
        /// hidden.
        /// </summary>
        private static KendoTreeViewStrut No(KendoTreeViewStrut pai, string codigo)
        {
            foreach (var n in pai.items)
            {
                if (n.id.Split('*')[0] == codigo) return n;
                var achado = No(n, codigo);
                if (achado != null) return achado;
            }
            return null;
        }

        // Os campos que o script da tela envia por nó.
        private static Dictionary<string, object> Json(KendoTreeViewStrut n)
        {
            // A null spriteCssClass is sent as empty text, and items are converted recursively so
            // that the whole subtree goes in one object.
            return new Dictionary<string, object>
            {
                { "id", n.id }, { "text", n.text }, { "checked", n.@checked }, { "spriteCssClass", n.spriteCssClass ?? "" },
                { "atualizado", n.atualizado }, { "inserido", n.inserido }, { "infPai", n.infPai }, { "linkGenerico", n.linkGenerico },
                { "maximoRepet", n.maximoRepet }, { "items", n.items.Select(Json).ToList() }
            };
        }

        private static AplicacaoXMLController Salva(KendoTreeViewStrut arvore, string favoritos)
        {
            var controller = Ambiente.Prepara(new AplicacaoXMLController());
            // jsonRep holds an array containing the single root node; camposSelecionados lists the
            // quick-access node ids joined by ';'.
            controller.Salvar(new KendoTreeViewStrut { jsonRep = new JavaScriptSerializer().Serialize(new[] { Json(arvore) }), camposSelecionados = favoritos });
            return controller;
        }

        private static void RestauraPadrao()
        {
            Ambiente.Prepara(new AplicacaoXMLController()).RestaurarValoresPadroes();
        }

        [Fact]
        public void ArvoreListaOsComandosHabilitadosPelasBases()
        {
            // The tests start from the defaults, where the commands checked below as absent do not
            // appear.
            RestauraPadrao();
            var arvore = Arvore();
            Assert.NotNull(No(arvore, "Tela_Publicacoes"));
            Assert.Null(No(arvore, "Comando_informacoesContabeis"));
            Assert.Null(No(arvore, "Comando_DadosAbertos"));
            Assert.Null(No(arvore, "SubComando_Licitacoes"));

            // Registering destination database 9802 named DW_LC131_LC_0 brings the Licitacoes
            // subcommand under Administracao.
            Ambiente.RegistraBase(9802, "DW_LC131_LC_0", "PREFEITURA TESTE", 2, 2024);
            try
            {
                Assert.NotNull(No(No(Arvore(), "Comando_Administracao"), "SubComando_Licitacoes"));
            }
            finally
            {
                // Unregisters the database even when the assertion fails.
                Ambiente.Sql("DELETE FROM DBDESTINO WHERE ID_DBDESTINO = 9802");
            }
        }

        [Fact]
        public void SalvarGravaTituloVisibilidadeEFavoritosERestaurarVoltaAoPadrao()
        {
            RestauraPadrao();
            try
            {
                var arvore = Arvore();
                var comando = No(arvore, "Comando_Publicacoes");
                comando.text = "Publicações Oficiais";
                // Each edited node is flagged atualizado. A checked value of '' hides the command,
                // and 'true' is read back for a visible one.
                comando.@checked = "";
                comando.atualizado = true;
                var tela = No(arvore, "Tela_AcessoInformacao");
                tela.text = "Lei de Acesso";
                tela.atualizado = true;

                // Both ids are marked for quick access; Tela_BotaoDinamico11 is left out and is
                // checked below to stay off.
                var controller = Salva(arvore, No(arvore, "Tela_Publicacoes").id + ";" + tela.id);
                Assert.Equal("Registro salvo com sucesso!", controller.TempData["mensagem"]);

                arvore = Arvore();
                Assert.Equal("Publicações Oficiais", No(arvore, "Comando_Publicacoes").text);
                Assert.Equal("", No(arvore, "Comando_Publicacoes").@checked);
                Assert.Equal("Lei de Acesso", No(arvore, "Tela_AcessoInformacao").text);
                Assert.Equal("true", No(arvore, "Tela_AcessoInformacao").@checked);
                Assert.True(No(arvore, "Tela_Publicacoes").fazParteAcessoRapido);
                Assert.True(No(arvore, "Tela_AcessoInformacao").fazParteAcessoRapido);
                Assert.False(No(arvore, "Tela_BotaoDinamico11").fazParteAcessoRapido);

                // Restoring the defaults brings back the original titles and visibility.
                RestauraPadrao();
                arvore = Arvore();
                Assert.Equal("Publicações", No(arvore, "Comando_Publicacoes").text);
                Assert.Equal("true", No(arvore, "Comando_Publicacoes").@checked);
                Assert.Equal("Acesso à Informação", No(arvore, "Tela_AcessoInformacao").text);

                // AtualizaCampoTela muda a aplicação que recebe, também num ConfiguracaoXML que ainda não listou.
                var app = new ConfiguracaoesXmlADO().ListarTodos().Single();
                // A fresh ConfiguracaoXMLADO is given an application loaded by another repository.
                // It returns that same instance, changed in place.
                Assert.Same(app, ConfiguracaoXMLConstructor.ConfiguracaoXMLADO(AppTools.buscaCaminhoMenuXML()).AtualizaCampoTela(app, "Titulo", "Tela_AcessoInformacao", "Lei de Acesso"));
            }
            finally
            {
                // Removes the quick-access choices saved above, even when an assertion fails.
                Ambiente.Sql("DELETE FROM MENU_FAVORITOS_XML");
            }
        }

        [Fact]
        public void RestauracoesSoPorPost()
        {
            foreach (var acao in new[] { "RestaurarValoresPadroes", "RestaurarValoresParametrosMenu" })
            {
                // With a GET request no action is selected, while the default preparation finds
                // one; so both restore actions are reachable only by POST.
                Assert.Null(Ambiente.AcaoEscolhida(Ambiente.Prepara(new AplicacaoXMLController(), null, "GET"), acao));
                Assert.NotNull(Ambiente.AcaoEscolhida(Ambiente.Prepara(new AplicacaoXMLController()), acao));
            }
        }

        [Fact]
        public void BaseDePessoalGanhaSubcomandoECadeiaDeTelas()
        {
            // Creates DW_LC131_AP_0 from DW_LC131_AP and registers it as destination 9803 with the
            // origin GP_ORIGEM.
            Ambiente.CriaBase("DW_LC131_AP_0", "DW_LC131_AP");
            Ambiente.RegistraBase(9803, "DW_LC131_AP_0", "PREFEITURA TESTE", 1, 2024, "GP_ORIGEM");
            try
            {
                RestauraPadrao();
                var app = ConfiguracaoXMLConstructor.ConfiguracaoXMLADO(AppTools.buscaCaminhoMenuXML()).loadAplicacaoXML();
                // The database becomes a subcommand of Comando_GestaoPessoas with the database
                // name as its code, and each child code carries the '_DW_LC131_AP_0' suffix.
                var pessoas = app.Comandos.Single(c => c.Codigo == "Comando_GestaoPessoas").SubComandos;
                var subcomando = pessoas.Single(c => c.Codigo == "DW_LC131_AP_0");
                Assert.Equal(new[] { "VerbaDescontosCd", "VerbaDescontos13Cd", "VerbaDescontosDs", "VerbaLiquidoDs", "SubComando_GestaoPessoasPermiteDownloadBD" },
                    subcomando.SubComandos.Select(c => c.Codigo.Replace("_DW_LC131_AP_0", "")));

                var telas = new List<string>();
                // Follows the chain of screens, in which each screen holds the next one as the
                // first of its SubTelas. The loop stops when FirstOrDefault finds no SubTelas and
                // returns null.
                for (var t = pessoas.Single(c => c.Codigo == "Comando_ServidoresEfetivos").Tela.SubTelas.Single(); t != null; t = t.SubTelas.FirstOrDefault())
                    telas.Add(t.Codigo.Replace("Tela_DW_LC131_AP_0_", ""));
                Assert.Equal(new[] { "ServidoresEfetivos", "ServidoresComissionados", "ServidoresEstagiarios", "ServidoresTemporarios", "TipoAtoAdimissao",
                    "TipoAtoNomeacao", "TipoAtoExoneracao", "TipoAtoDetalhamentoCargo", "TipoAtoCessao" }, telas);

                // Na árvore a base não aparece; o nó único de download vale para as bases e é gravado nelas.
                var arvore = Arvore();
                Assert.Null(No(arvore, "DW_LC131_AP_0"));
                // The download switch appears as a single node in the tree, while its value is
                // stored in the bases.
                var download = No(No(arvore, "Comando_GestaoPessoas"), "SubComando_GestaoPessoasPermiteDownloadBD");
                Assert.Equal("true", download.@checked);
                download.@checked = "";
                download.atualizado = true;
                Salva(arvore, "");
                Assert.Equal("", No(Arvore(), "SubComando_GestaoPessoasPermiteDownloadBD").@checked);
            }
            finally
            {
                // Removes the 9803 rows from all three registration tables, then restores the menu
                // so that the personnel entries do not remain.
                Ambiente.Sql("DELETE FROM CONFIGDB WHERE ID_DBDESTINO = 9803; DELETE FROM DBORIGEM WHERE ID_DBORIGEM = 9803; DELETE FROM DBDESTINO WHERE ID_DBDESTINO = 9803");
                RestauraPadrao();
            }
        }
    }
}
