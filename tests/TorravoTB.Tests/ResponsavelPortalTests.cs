/*
 * Tests the portal-manager form against the seeded manager row that login and SMTP in other tests
 * also read. Every check filters through Linhas, so rows 9998 and 9999 never count. The save test
 * writes twice, checks that both passwords are stored encrypted and come back blank, and always
 * puts the seed back in finally. The validation test pushes a form through DefaultModelBinder, so
 * binding errors reach ModelState before the action runs.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.Web.Mvc;
using Torravo.TB.Aplicacao;
using Torravo.TB.AplicacaoAdmTB.Serviços;
using Torravo.TB.Controllers;
using Torravo.TB.Modelo.Dominio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Responsável e e-mail (JOBS #7). A linha é a do login e do SMTP dos outros testes: os testes gravam
    /// admin/admin e a devolvem como o schema a semeia.
    /// </summary>
    public class ResponsavelPortalTests
    {
        /// <summary>
        /// Shared FROM and WHERE, placed after a SELECT and optionally extended with AND.
        /// </summary>
        private const string Linhas = "FROM INFORMACOES_RESPONSAVEL_PORTAL WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN (9998, 9999)";

        /// <summary>
        /// Writes back the seed value of every column the tests change, including the stored
        /// password and mail settings, so other tests find the login and SMTP they expect.
        /// </summary>
        private static void RestauraSemente()
        {
            Ambiente.Sql("UPDATE INFORMACOES_RESPONSAVEL_PORTAL SET DS_LOGRADOURO = '', DS_BAIRRO = '', DS_COMPLEMENTO = '', DS_CEP = '', DS_HORARIO_ATENDIMENTO = '', NR_TELEFONE = '', NR_FAX = '', NR_CELULAR = '', " +
                         "DS_NOME_RESPONSAVEL = 'Administrador', DS_USUARIO = 'admin', DS_SENHA = '1t6koXCE4qg=', DS_EMAIL = 'portal@exemplo.gov.br', DS_SENHAEMAIL = '', DS_SMTP = '127.0.0.1', NR_PORTA = '2525', " +
                         "B_USARCONEXAOSEGURASSL = 0, DS_EMAIL_PRINCIPAL = 'contato@exemplo.gov.br', DS_CONTATO_ELETRONICO = '', DS_EMAIL_DESTINATARIO = 'admin@exemplo.gov.br', NR_DIASAVISOEMAIL = '5' " +
                         "WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN (9998, 9999)");
        }

        /// <summary>
        /// Builds a complete, valid record that differs only by street, with plain-text passwords
        /// so encryption can be checked.
        /// </summary>
        private static Responsavel Responsavel(string logradouro)
        {
            return new Responsavel { dsLogradouro = logradouro, dsCEP = "01310-100", dsNomeResponsavel = "Maria", dsUsuario = "admin", dsSenha = "admin",
                                     dsEmail = "portal@exemplo.gov.br", dsSenhaEmail = "segredo", dsSMTP = "127.0.0.1", nrPorta = "2525", dsEmailDestinatario = "admin@exemplo.gov.br", nrDiasAvisoEmail = "5" };
        }

        [Fact]
        public void GravadoDuasVezesEUmaLinhaComSenhasCifradasEDevolvidasEmBranco()
        {
            try
            {
                // First save; the second, with another street, must update the row rather than add
                // one.
                Ambiente.Prepara(new ResponsavelPortalController()).ResponsavelPortal(Responsavel("Rua A, 1"));
                var resultado = (ViewResult)Ambiente.Prepara(new ResponsavelPortalController()).ResponsavelPortal(Responsavel("Rua B, 2"));
                // On success the view gets no model and the message travels in TempData.
                Assert.Null(resultado.Model);
                Assert.Equal("Registro salvo com sucesso!", resultado.TempData["mensagem"]);

                // A count of 1 after two saves proves the second one updated the row.
                Assert.Equal(1, System.Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) " + Linhas)));
                var senha = (string)Ambiente.Valor("SELECT DS_SENHA " + Linhas);
                var senhaEmail = (string)Ambiente.Valor("SELECT DS_SENHAEMAIL " + Linhas);
                Assert.NotEqual("admin", senha);
                // Decrypting the stored value with the same routine gives the original text back.
                Assert.Equal("admin", Cryptography.DescriptografaSenha(senha, "1"));
                Assert.NotEqual("segredo", senhaEmail);
                Assert.Equal("segredo", Cryptography.DescriptografaSenha(senhaEmail, "1"));

                // Reading back through the GET action shows what the form will display.
                var lido = (Responsavel)((ViewResult)Ambiente.Prepara(new ResponsavelPortalController()).ResponsavelPortal()).Model;
                Assert.Equal("Rua B, 2", lido.dsLogradouro);
                Assert.Equal("Maria", lido.dsNomeResponsavel);
                // Both passwords come back empty, so they are never sent back to the form.
                Assert.Equal("", lido.dsSenha);
                Assert.Equal("", lido.dsSenhaEmail);
            }
            finally
            {
                // Runs even when an assertion fails, so the shared row is always restored.
                RestauraSemente();
            }
        }

        [Fact]
        public void ListarPorIdDevolveALinhaPedida()
        {
            var app = ResponsavelAplicacaoConstrutor.ResponsavelAplicacaoADO();
            // Row 9999 is one of those that Linhas excludes, yet it can still be read by id.
            Assert.Equal("reservado9999", app.ListarPorId("9999").dsUsuario);
            // A recuperação de senha pede a linha 1, a do responsável que o schema semeia.
            Assert.Equal(1, app.ListarPorId("1").idInformacoesResponsavelPortal);
        }

        [Fact]
        public void CampoObrigatorioAusenteNaoGrava()
        {
            var controlador = Ambiente.Prepara(new ResponsavelPortalController());
            // Liga o formulário sem a senha do e-mail, como o MVC faz antes da ação.
            var form = new NameValueCollection { { "dsLogradouro", "Rua C, 3" }, { "dsUsuario", "admin" }, { "dsSenha", "admin" }, { "dsEmail", "portal@exemplo.gov.br" },
                                                 { "dsSenhaEmail", "" }, { "dsSMTP", "127.0.0.1" }, { "nrPorta", "2525" } };
            // Metadata for Responsavel supplies its validation rules, and sharing the controller's
            // ModelState lets the action see the binding errors.
            var ligacao = new ModelBindingContext
            {
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(Responsavel)),
                ModelState = controlador.ModelState,
                ValueProvider = new NameValueCollectionValueProvider(form, CultureInfo.InvariantCulture)
            };
            var responsavel = (Responsavel)new DefaultModelBinder().BindModel(controlador.ControllerContext, ligacao);

            // The action receives an invalid ModelState and must return the view without saving.
            var resultado = (ViewResult)controlador.ResponsavelPortal(responsavel);

            // No success message and an error on dsSenhaEmail show that validation stopped the
            // save.
            Assert.Null(resultado.TempData["mensagem"]);
            Assert.NotEmpty(controlador.ModelState["dsSenhaEmail"].Errors);
            // No row carries this test's street, so nothing was written.
            Assert.Equal(0, System.Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) " + Linhas + " AND DS_LOGRADOURO = 'Rua C, 3'")));
        }
    }
}
