/*
 * Exercises the application's entry points against a live database and hosting environment: the
 * license filter that gates MVC and Web API requests, the login form, and password recovery by
 * e-mail. Porta points Parametros.dsCaminhoLic at a chosen file, runs LicencaFilter, and then sets
 * the path back to 'licenca.lic'. Login and recovery tests put a real HttpContext in
 * HttpContext.Current through ComContextoReal, because the auth cookie and the route URLs are
 * written there, and they clear it in finally blocks. The recovery test reads the sent link back
 * from the log of a test SMTP server, whose path comes from the SMTP_LOG environment variable.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using Torravo.TB.AplicacaoAdmTB.Serviços;
using Torravo.TB.Controllers;
using Torravo.TB.Modelo.Dominio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>O início: a porta da licença, a entrada no portal e a recuperação da senha.</summary>
    public class InicioTests
    {
        /// <summary>
        /// Appended to every query on INFORMACOES_RESPONSAVEL_PORTAL, so that the updates and reads
        /// touch only rows whose ids are not 9998 or 9999.
        /// </summary>
        private const string Responsavel = " WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN (9998, 9999)";

        /// <summary>
        /// Runs the license filter the way MVC does before an action. Any action descriptor is
        /// accepted, so the first canonical one is used. The callers expect a null Result when the
        /// request passes and a RedirectToRouteResult when it is refused.
        /// </summary>
        private static ActionResult Porta(Controller controlador, string caminhoLicenca)
        {
            // Either a full temp path or a bare file name can be given; the missing-file test
            // shows that a bare name is resolved against the application folder.
            Ambiente.Sql("UPDATE Parametros SET dsCaminhoLic = @caminho", new SqlParameter("@caminho", caminhoLicenca));
            Ambiente.Prepara(controlador);
            var acao = new ReflectedControllerDescriptor(controlador.GetType()).GetCanonicalActions().First();
            var contexto = new AuthorizationContext(controlador.ControllerContext, acao);
            new LicencaFilter().OnAuthorization(contexto);
            // Sets the default path back before the result is returned, so the path stored in
            // Parametros does not carry over into later tests.
            Ambiente.Sql("UPDATE Parametros SET dsCaminhoLic = 'licenca.lic'");
            return contexto.Result;
        }

        /// <summary>
        /// Asserts that the refusal redirects to Licenca/Invalida and returns the reason held in
        /// the message route value. The cast throws if the filter let the request through.
        /// </summary>
        private static string MotivoDaPorta(string caminhoLicenca)
        {
            var resultado = (RedirectToRouteResult)Porta(new HomeController(), caminhoLicenca);
            Assert.Equal("Licenca", resultado.RouteValues["controller"]);
            Assert.Equal("Invalida", resultado.RouteValues["action"]);
            return (string)resultado.RouteValues["message"];
        }

        [Fact]
        public void LicencaRecusadaLevaAInvalidaComOMotivo()
        {
            // The content has no comma, unlike the 'prefix,hex' shape that LicencaTests writes.
            var arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lic");
            File.WriteAllText(arquivo, "semvirgula");
            var motivo = MotivoDaPorta(arquivo);
            // The expected text comes from the license manager itself, given the same file, the
            // application code from app settings and today's date. The test therefore checks that
            // the filter passes the manager's error lines through, joined by Environment.NewLine,
            // without fixing their wording.
            var esperado = new LicenseValidatorObtaLia.LicenseManager(arquivo, ConfigurationManager.AppSettings["CodigoAplicacao"], DateTime.Today).Current.ErrorMessage;
            File.Delete(arquivo);
            Assert.Equal(string.Join(Environment.NewLine, esperado), motivo);
        }

        [Fact]
        public void ArquivoAusenteLevaAInvalidaComOCaminhoNaPastaDaAplicacao()
        {
            // 'licenca.lic' is the default path that Porta sets back. With that file absent, the
            // message holds its full path under ApplicationPhysicalPath.
            var motivo = MotivoDaPorta("licenca.lic");
            Assert.Contains(Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "licenca.lic"), motivo);
        }

        [Fact]
        public void ApiSemLicencaLevaAInvalidaComOMotivo()
        {
            // Builds the Web API pipeline in memory. With HttpServer as the client's handler, no
            // socket is opened, and the application's registered API routes handle the request.
            var config = new HttpConfiguration();
            MvcApplication.RegistraRotasApi(config);
            using (var cliente = new HttpClient(new HttpServer(config)))
            {
                // Any API route will do; with the default license path, the expected redirect
                // carries the same missing-file message as the MVC filter.
                var resposta = cliente.GetAsync("http://127.0.0.1/api/PerguntasFrequentesAPI").Result;
                Assert.Equal(HttpStatusCode.Redirect, resposta.StatusCode);
                Assert.Equal("/Licenca/Invalida", resposta.Headers.Location.AbsolutePath);
                Assert.Contains(Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "licenca.lic"), HttpUtility.ParseQueryString(resposta.Headers.Location.Query)["message"]);
            }
        }

        [Fact]
        public void InvalidaNaoPassaPelaPortaENomeiaAEmpresa()
        {
            // The Licenca controller is not gated by the filter; if it were, the refusal page
            // would redirect to itself.
            Assert.Null(Porta(new LicencaController(), "licenca.lic"));
            // Invalida turns each Environment.NewLine in the message into <br/>, so 'a', newline,
            // 'c' must end the model as 'a<br/>c'. The text also contains NmPrefeitura from
            // Parametros.
            var texto = (string)((ViewResult)new LicencaController().Invalida("a" + Environment.NewLine + "c")).Model;
            Assert.Contains((string)Ambiente.Valor("SELECT NmPrefeitura FROM Parametros"), texto);
            Assert.EndsWith("a<br/>c", texto);

            // EmpresaAplicacao.ListaEmpresa, que a página chama, semeia áreas, temas, relatórios, perguntas e favoritos.
            Assert.Equal(5, Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM ARQUIVOS_AREAS")));
            Assert.Equal(2, Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM ARQUIVOS_TEMAS WHERE ID_TEMA IN (500, 700)")));
            // This count is exact, while the default questions and the favorites are checked only
            // as lower bounds.
            Assert.Equal(77, Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM ARQUIVOS_RELATORIOS_ESPECIFICOS")));
            Assert.True(Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM PERGUNTAS_FREQUENTES WHERE IN_PERGUNTA_PADRAO = 'S'")) >= 8);
            Assert.True(Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM MENU_FAVORITOS")) >= 50);
        }

        /// <summary>
        /// Contexto HTTP de verdade em HttpContext.Current: FormsAuthentication.SetAuthCookie escreve nele o
        /// cookie, e as rotas do programa geram nele as URLs (o contexto do Ambiente não tem Response).
        /// </summary>
        private static T ComContextoReal<T>(T controlador) where T : Controller
        {
            // An empty file name and query with this URL give a request whose host is 127.0.0.1.
            // That host is the one the recovery link in the e-mail must carry.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            // The RouteData is empty; the controller only needs the wrapped context for its
            // request and its response cookies.
            controlador.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controlador);
            var rotas = new RouteCollection();
            // The application's own MVC routes, so that URLs the controller generates have the
            // site's real paths, such as /Login/RecuperarAcesso.
            MvcApplication.RegistraRotas(rotas);
            controlador.Url = new UrlHelper(controlador.ControllerContext.RequestContext, rotas);
            return controlador;
        }

        /// <summary>Posta o formulário de entrada: o binder do MVC monta o Usuario e valida os [Required].</summary>
        private static ActionResult Entra(LoginController controlador, string usuario, string senha)
        {
            // The keys match the Usuario properties. FallbackToEmptyPrefix lets the binder read
            // 'usuario' without the 'credenciais.' prefix.
            var form = new NameValueCollection { { "usuario", usuario }, { "senha", senha } };
            ComContextoReal(controlador);
            var vinculo = new ModelBindingContext
            {
                ModelName = "credenciais",
                FallbackToEmptyPrefix = true,
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(Usuario)),
                ModelState = controlador.ModelState,
                ValueProvider = new NameValueCollectionValueProvider(form, CultureInfo.InvariantCulture)
            };
            // Binding writes the [Required] errors into the controller's ModelState before Index
            // runs, so Index sees an invalid state for an empty user name, as it would on a real
            // post.
            return controlador.Index((Usuario)new DefaultModelBinder().BindModel(controlador.ControllerContext, vinculo));
        }

        private static bool Autenticado()
        {
            // Sign-in is detected by the presence of the forms authentication cookie in the
            // response; the cookie's value is not checked.
            return HttpContext.Current.Response.Cookies.AllKeys.Contains(FormsAuthentication.FormsCookieName);
        }

        [Fact]
        public void EntradaConfereUsuarioESenha()
        {
            // Sets the login to admin with the password 'admin', stored through
            // Cryptography.CriptografaSenha with '1' as the second argument.
            Ambiente.Sql("UPDATE INFORMACOES_RESPONSAVEL_PORTAL SET DS_USUARIO = 'admin', DS_SENHA = @senha" + Responsavel, new SqlParameter("@senha", Cryptography.CriptografaSenha("admin", "1")));
            try
            {
                var vazio = new LoginController();
                // An empty user name fails model validation, so Index returns the form again and
                // writes no cookie.
                Assert.IsType<ViewResult>(Entra(vazio, "", "admin"));
                Assert.Equal("The Usuário field is required.", vazio.ModelState["usuario"].Errors.Single().ErrorMessage);
                Assert.False(Autenticado());

                var errada = new LoginController();
                Assert.IsType<ViewResult>(Entra(errada, "admin", "errada"));
                // A wrong password is reported as a model-level error under the empty key, not
                // against either field.
                Assert.Equal("Usuário ou senha inválidos.", errada.ModelState[""].Errors.Single().ErrorMessage);
                Assert.False(Autenticado());

                // A correct login redirects to Home; the cast throws if a view came back instead.
                var certa = (RedirectToRouteResult)Entra(new LoginController(), "admin", "admin");
                Assert.Equal("Home", certa.RouteValues["controller"]);
                Assert.True(Autenticado());
            }
            finally
            {
                // Clears the static context so that it does not leak into other tests.
                HttpContext.Current = null;
            }
        }

        /// <summary>O corpo (base64) do último e-mail que o servidor SMTP de teste recebeu.</summary>
        private static string UltimoEmail()
        {
            // Each message in the log follows a 'MESSAGE FOLLOWS' marker, so the last marker
            // starts the newest message.
            var log = File.ReadAllText(Environment.GetEnvironmentVariable("SMTP_LOG"));
            var mensagem = log.Substring(log.LastIndexOf("MESSAGE FOLLOWS", StringComparison.Ordinal));
            // The body is the text between the first blank line, which ends the headers (LF or
            // CRLF), and the dashed END MESSAGE line. Whitespace is then removed because the
            // base64 text is wrapped over several lines.
            var corpo = Regex.Match(mensagem, @"\n\r?\n([\s\S]*?)-+ END MESSAGE").Groups[1].Value;
            return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(corpo, @"\s", "")));
        }

        [Fact]
        public void RecuperacaoMandaOLinkEVoltaOLoginAoPadrao()
        {
            // Points the mail settings at the local test SMTP server on port 2525 without SSL. It
            // also gives the account the login 'gestor', so the reset shows when DS_USUARIO
            // becomes 'admin'.
            Ambiente.Sql("UPDATE INFORMACOES_RESPONSAVEL_PORTAL SET DS_USUARIO = 'gestor', DS_SENHA = 'x', DS_SMTP = '127.0.0.1', NR_PORTA = '2525', B_USARCONEXAOSEGURASSL = 0" + Responsavel);
            // Um pedido vencido, com o link que o e-mail teria mandado, é recusado.
            var vencido = DateTime.Now.AddDays(-1);
            // Drops the sub-second ticks so that the stored limit and the string passed below name
            // the same instant; for example, 10:15:30.742 becomes 10:15:30.
            vencido = vencido.AddTicks(-(vencido.Ticks % TimeSpan.TicksPerSecond));
            var uidVencido = Guid.NewGuid().ToString();
            Ambiente.Sql("INSERT INTO PedidoAlteracaoSenha (UID, DT_LIMITE_EXPIRACAO) VALUES (@uid, @limite)", new SqlParameter("@uid", uidVencido), new SqlParameter("@limite", vencido));
            // The date is passed in the shape the e-mail link uses: Convert.ToString in the
            // current culture, with spaces replaced by underscores.
            var vencidoRecusado = (ViewResult)new LoginController().RecuperarAcesso(uidVencido, Convert.ToString(vencido).Replace(' ', '_'));
            Assert.Equal(TipoMensagem.AVISO_ALERTA, vencidoRecusado.TempData["tipoMensagem"]);
            // Counts every recovery request, so the expired row inserted above stays in the total.
            Func<int> pedidos = () => Convert.ToInt32(Ambiente.Valor("SELECT COUNT(*) FROM PedidoAlteracaoSenha"));
            var antes = pedidos();

            ViewResult enviado;
            try
            {
                // EsqueciSenha needs the real context to build the link; the context is cleared
                // even if sending throws.
                enviado = (ViewResult)ComContextoReal(new LoginController()).EsqueciSenha();
            }
            finally
            {
                HttpContext.Current = null;
            }
            Assert.Equal(TipoMensagem.AVISO_SUCESSO, enviado.TempData["tipoMensagem"]);
            Assert.Equal(antes + 1, pedidos());

            var link = Regex.Match(UltimoEmail(), @"href='http://127\.0\.0\.1/Login/RecuperarAcesso\?UID=([^&]+)&DataLimite=([^']+)'");
            Assert.True(link.Success);
            // A valid date with an unknown UID is refused and leaves the login unchanged.
            var recusado = (ViewResult)new LoginController().RecuperarAcesso(Guid.NewGuid().ToString(), link.Groups[2].Value);
            Assert.Equal(TipoMensagem.AVISO_ALERTA, recusado.TempData["tipoMensagem"]);
            Assert.Equal("gestor", Ambiente.Valor("SELECT DS_USUARIO FROM INFORMACOES_RESPONSAVEL_PORTAL" + Responsavel));

            // The matching UID and date reset the login to admin, with the same encrypted password
            // as in the login test. They also remove one request row, so the count returns to its
            // value from before the e-mail.
            var aceito = (ViewResult)new LoginController().RecuperarAcesso(link.Groups[1].Value, link.Groups[2].Value);
            Assert.Equal(TipoMensagem.AVISO_SUCESSO, aceito.TempData["tipoMensagem"]);
            Assert.Equal("admin", Ambiente.Valor("SELECT DS_USUARIO FROM INFORMACOES_RESPONSAVEL_PORTAL" + Responsavel));
            Assert.Equal(Cryptography.CriptografaSenha("admin", "1"), Ambiente.Valor("SELECT DS_SENHA FROM INFORMACOES_RESPONSAVEL_PORTAL" + Responsavel));
            Assert.Equal(antes, pedidos());
        }
    }
}
