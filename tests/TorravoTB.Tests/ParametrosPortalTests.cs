/*
 * Tests the portal parameters screen by calling the GET and POST actions of
 * ParametrosPortalController, with the POST model built by DefaultModelBinder from a form
 * collection, as MVC does. Abre and Posta both replace the static controller field, so TempData
 * assertions always read the controller of the last action run. Formulario supplies the fields the
 * screen always posts. The folha test registers a personnel database and an accounting database to
 * check the state lookup and the payroll codes saved per database.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Web.Mvc;
using System.Xml.Serialization;
using Torravo.TB.Aplicacao;
using Torravo.TB.Controllers;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Repositorio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Parâmetros do portal (JOBS #8): GET e POST de ParametrosPortalController, o POST ligado ao
    /// modelo pelo DefaultModelBinder como o MVC faz com o formulário da tela.
    /// </summary>
    public class ParametrosPortalTests
    {
        /// <summary>
        /// Static, so it is shared by every test in the class and holds the controller of the most
        /// recent Abre or Posta call.
        /// </summary>
        private static ParametrosPortalController controller;

        private static ParametrosPortal Abre()
        {
            controller = Ambiente.Prepara(new ParametrosPortalController());
            return (ParametrosPortal)((ViewResult)controller.ParametrosPortal()).Model;
        }

        private static ViewResult Posta(NameValueCollection form)
        {
            controller = Ambiente.Prepara(new ParametrosPortalController(), form);
            var contexto = new ModelBindingContext
            {
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(ParametrosPortal)),
                ModelName = "parametrosPortal",
                FallbackToEmptyPrefix = true,
                ModelState = controller.ViewData.ModelState,
                ValueProvider = new NameValueCollectionValueProvider(form, CultureInfo.InvariantCulture)
            };
            // Validation errors from binding stay in ModelState for the action to read. Both the
            // saved and the refused posts in these tests return a view.
            return (ViewResult)controller.ParametrosPortal((ParametrosPortal)new DefaultModelBinder().BindModel(controller.ControllerContext, contexto));
        }

        // O que a tela sempre posta: endereços, uma despesa liberada, as colunas da financeira e o configXml.
        private static NameValueCollection Formulario(string titulo)
        {
            var form = new NameValueCollection
            {
                { "dsEnderecoEletronicoPortal", "http://portal.exemplo.gov.br" },
                { "dsEnderecoEletronicoPedidoInformacao", "http://sic.exemplo.gov.br/" },
                { "dsTituloGuiaPortal", titulo },
                { "tamanhoArquivoUpload", "20" },
                { "liberaDespesasDiarias", "true" },
                { "configXml.possuiTelNet", "true" },
                { "configXml.endereco", "http://contabil.exemplo.gov.br" },
            };
            // Every property of ParametrosFinanceira is posted as 'true' except isVisibleCPFCNPJ,
            // so the test can also see a false value stored.
            foreach (var p in typeof(ParametrosFinanceira).GetProperties())
                form["parametrosFinanceira." + p.Name] = p.Name == "isVisibleCPFCNPJ" ? "false" : "true";
            return form;
        }

        [Fact]
        public void GravaEReleParametrosComEnderecoTerminadoEmBarra()
        {
            Abre();
            // With no personnel database registered yet, the open-data flag is empty text.
            Assert.Equal("", controller.TempData["habilitarDadosAbertos"]);

            Posta(Formulario("Portal Teste"));
            Assert.Equal("Registro salvo com sucesso!", controller.TempData["mensagem"]);
            Assert.Equal(TipoMensagem.AVISO_SUCESSO, controller.TempData["tipoMensagem"]);

            var modelo = Abre();
            Assert.Equal("http://portal.exemplo.gov.br/", modelo.dsEnderecoEletronicoPortal);
            Assert.Equal("Portal Teste", modelo.dsTituloGuiaPortal);
            Assert.Equal(20, modelo.tamanhoArquivoUpload);
            Assert.False(modelo.parametrosFinanceira.isVisibleCPFCNPJ);
            Assert.True(modelo.parametrosFinanceira.isVisibleValor);
            Assert.True(modelo.configXml.possuiTelNet);
            Assert.Equal("http://contabil.exemplo.gov.br", modelo.configXml.endereco);

            // A mesma linha lida pelo id.
            var id = Ambiente.Valor("SELECT ID_PARAMETROSPORTAL FROM PARAMETRIZACOES_PORTAL").ToString();
            // ListarPorId reads the same single row, using its key as text.
            Assert.Equal("Portal Teste", ParametrosPortalAplicacaoConstrutor.ParametrosPortalAplicacaoADO().ListarPorId(id).dsTituloGuiaPortal);
        }

        [Fact]
        public void CampoObrigatorioVazioMostraAListaENaoGrava()
        {
            Posta(Formulario("Portal Antes"));
            var form = Formulario("Portal Depois");
            // Removing a required field makes the POST fail. The message names the missing field
            // together with its tab, here PEDIDO DE INFORMAÇÃO.
            form.Remove("dsEnderecoEletronicoPedidoInformacao");

            var resultado = Posta(form);
            var mensagem = (string)controller.TempData["mensagem"];
            Assert.StartsWith("Existem campos obrigatórios não preenchidos.", mensagem);
            Assert.Contains("Endereço Eletrônico.", mensagem);
            Assert.Contains("- PEDIDO DE INFORMAÇÃO", mensagem);
            Assert.Equal(TipoMensagem.AVISO_ERRO, controller.TempData["tipoMensagem"]);
            // The returned view shows the posted title, while the stored row keeps the previous
            // one.
            Assert.Equal("Portal Depois", ((ParametrosPortal)resultado.Model).dsTituloGuiaPortal);
            Assert.Equal("Portal Antes", Abre().dsTituloGuiaPortal);
        }

        [Fact]
        public void CodigosDaFolhaGravadosParaABaseDePessoal()
        {
            Ambiente.CriaBase("DW_LC131_AP_0", "DW_LC131_AP");
            Ambiente.RegistraBase(9801, "DW_LC131_AP_0", "PREFEITURA TESTE", 1, 2024, "GP_ORIGEM");
            // A UF da base de pessoal (SP) e a de uma base contábil (RJ): SP libera os dados abertos.
            Ambiente.Sql("DELETE FROM GP_Dim_Empresa INSERT INTO GP_Dim_Empresa (id_empresa, UF) VALUES (-1, 'XX') INSERT INTO GP_Dim_Empresa (id_empresa, UF) VALUES (1, 'SP')", "DW_LC131_AP_0");
            Ambiente.CriaBase("DW_LC131_FC_8", "DW_LC131_FC");
            Ambiente.Sql("DELETE FROM CP_Dim_Parametros INSERT INTO CP_Dim_Parametros VALUES ('RJ')", "DW_LC131_FC_8");
            Ambiente.RegistraBase(9802, "DW_LC131_FC_8", "PREFEITURA TESTE", 4, 2024);
            try
            {
                // The personnel database's state comes before the accounting database's state.
                Assert.Equal(new[] { "SP", "RJ" }, new ParametrosPortalRepositorioADO().BuscarTodasSiglasEstado());
                // The personnel database already has one verba entry, named after the database,
                // before anything is saved.
                var verba = Assert.Single(Abre().paramPortalFolha.VerbasDescontos);
                Assert.Equal("true", controller.TempData["habilitarDadosAbertos"]);
                Assert.Equal("DW_LC131_AP_0", verba.NomeBanco);
                Assert.Equal("PREFEITURA TESTE", verba.DescricaoBanco);

                var form = Formulario("Portal Folha");
                // Indexed names bind list entries, and NomeBanco ties each entry to its database.
                form["paramPortalFolha.VerbasDescontos[0].NomeBanco"] = "DW_LC131_AP_0";
                form["paramPortalFolha.VerbasDescontos[0].codFolhaMensal"] = "501";
                form["paramPortalFolha.VerbasDescontos[0].descVerbaDesconto"] = "Descontos";
                form["paramPortalFolha.VerbasDescontos[0].descVerbaLiquido"] = "Liquido";
                form["paramPortalFolha.TipoViculos[0].NomeBanco"] = "DW_LC131_AP_0";
                form["paramPortalFolha.TipoViculos[0].ServidoresEfetivos"] = "11";
                form["paramPortalFolha.TipoViculos[0].TipoAtoCessao"] = "19";

                // Sem o código do 13º a verba é recusada, na aba da gestão de pessoas.
                Posta(form);
                // Without codFolha13 the post is refused, and the thirteenth-salary field is
                // listed under the personnel tab.
                Assert.Contains("Décimo Terceiro", (string)controller.TempData["mensagem"]);
                Assert.Contains("- GESTÃO DE PESSOAS", (string)controller.TempData["mensagem"]);

                form["paramPortalFolha.VerbasDescontos[0].codFolha13"] = "502";
                Posta(form);
                Assert.Equal("Registro salvo com sucesso!", controller.TempData["mensagem"]);

                var folha = Abre().paramPortalFolha;
                verba = Assert.Single(folha.VerbasDescontos);
                Assert.Equal(new[] { "501", "502", "Descontos", "Liquido" }, new[] { verba.codFolhaMensal, verba.codFolha13, verba.descVerbaDesconto, verba.descVerbaLiquido });
                Assert.Equal("11", folha.TipoViculos[0].ServidoresEfetivos);
                Assert.Equal("19", folha.TipoViculos[0].TipoAtoCessao);
                // ServidoresComissionados was not posted and reads back as '0'.
                Assert.Equal("0", folha.TipoViculos[0].ServidoresComissionados);

                // Gravada em XML e lida de volta, a folha traz cada verba uma vez.
                var xml = new XmlSerializer(typeof(ParametrosPortalFolha));
                var texto = new StringWriter();
                xml.Serialize(texto, folha);
                // A serialize-and-deserialize round trip leaves one verba, with no duplicate.
                Assert.Single(((ParametrosPortalFolha)xml.Deserialize(new StringReader(texto.ToString()))).VerbasDescontos);
            }
            finally
            {
                // Unregisters 9801 and 9802 and deletes the saved payroll parameters for the
                // database, even when an assertion fails.
                Ambiente.Sql("DELETE FROM CONFIGDB WHERE ID_DBDESTINO = 9801; DELETE FROM DBORIGEM WHERE ID_DBORIGEM = 9801; DELETE FROM DBDESTINO WHERE ID_DBDESTINO IN (9801, 9802)");
                Ambiente.Sql("DELETE FROM PAR_FOL_PAG_GES_PES WHERE DSC_NOM_BAN = 'DW_LC131_AP_0'");
            }
        }
    }
}
