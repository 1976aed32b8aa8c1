/*
 * Runs MVC controllers inside the test process and lets tests seed the database directly. Prepara
 * gives a controller a fake HTTP context whose Server.MapPath sends virtual paths into a per-run
 * temporary folder (Raiz). Sql, Valor, RegistraBase and CriaBase run SQL through the
 * TorravoConnection connection string. The static constructor must finish before any test reads
 * configuration; the assembly TestFramework attribute makes xUnit build Inicializacao, whose call
 * to Inicia triggers it. Parallel test runs are disabled for the assembly, so tests that share
 * database rows and the temporary folder run one at a time.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("TorravoTB.Tests.Inicializacao", "TorravoTB.Tests")]

namespace TorravoTB.Tests
{
    /// <summary>
    /// Junta os controllers como o programa os junta, mas no processo do teste: contexto HTTP com
    /// Server.MapPath numa pasta temporária, pasta da aplicação para o menu padrão, e SQL direto no
    /// stand-in para preparar os dados.
    /// </summary>
    public static class Ambiente
    {
        /// <summary>
        /// The root for every path MapPath returns: the temp folder plus "torravo-testes-" and a
        /// 32-hex-digit GUID, new for each process, so separate runs never see each other's files.
        /// </summary>
        public static readonly string Raiz = Path.Combine(Path.GetTempPath(), "torravo-testes-" + Guid.NewGuid().ToString("N"));

        static Ambiente()
        {
            // HostingEnvironment.ApplicationPhysicalPath (AppTools.buscaCaminhoMenuXML) lê ".appPath" no
            // Mono; ao iniciar, o System.Web do Mono troca a configuração pela da aplicação web, e a do
            // teste (a connection string) é posta de volta.
            var sistema = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            AppDomain.CurrentDomain.SetData(".appPath", Path.Combine(PastaDoRepositorio(), "TorravoTBControllers") + Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // Only the read matters, and the string is discarded: it runs the web hosting setup
            // with the .appPath and .appVPath values just set.
            System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath.ToString();
            // This must follow the property read, because that read is what replaces the
            // configuration. Putting back the system captured first lets ConnectionString still
            // find TorravoConnection.
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { sistema });
        }

        /// <summary>Chamado antes de qualquer teste (Inicializacao), para que nenhum use a configuração antes dela.</summary>
        public static void Inicia()
        {
        }

        /// <summary>
        /// Walks up from the test binaries folder until one holds TorravoTB.slnx. Past the
        /// filesystem root, Parent is null and the next FullName throws NullReferenceException.
        /// </summary>
        public static string PastaDoRepositorio()
        {
            var pasta = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(pasta.FullName, "TorravoTB.slnx"))) pasta = pasta.Parent;
            return pasta.FullName;
        }

        /// <summary>
        /// Each call builds a new context, with its own Items table and an empty form unless one is
        /// given. The verb defaults to POST. The same context feeds both the ControllerContext and
        /// a UrlHelper over the global RouteTable.Routes, with empty route values.
        /// </summary>
        public static T Prepara<T>(T controlador, NameValueCollection form = null, string verbo = "POST") where T : Controller
        {
            var contexto = new ContextoHttp(form ?? new NameValueCollection(), verbo);
            controlador.ControllerContext = new ControllerContext(contexto, new RouteData(), controlador);
            controlador.Url = new UrlHelper(new RequestContext(contexto, new RouteData()), RouteTable.Routes);
            return controlador;
        }

        /// <summary>A ação que o MVC escolhe para o verbo da requisição; null: nenhuma (404).</summary>
        public static ActionDescriptor AcaoEscolhida(Controller controlador, string acao)
        {
            // FindAction applies the action's selector attributes against the fake request's
            // HttpMethod, so the verb passed to Prepara decides which overload, if any, comes
            // back.
            return new ReflectedControllerDescriptor(controlador.GetType()).FindAction(controlador.ControllerContext, acao);
        }

        public static string Caminho(string virtual_)
        {
            // Leading slashes and tildes are stripped before combining; otherwise Path.Combine
            // would take a rooted "/pronimtb/..." as is and ignore Raiz. For example,
            // "~/pronimtb/Imagens/a.png" becomes Raiz/pronimtb/Imagens/a.png.
            return Path.Combine(Raiz, virtual_.TrimStart('/', '~').Replace('/', Path.DirectorySeparatorChar));
        }

        public static string ConnectionString(string banco = "MASTER_DW")
        {
            // Swaps every occurrence of the text MASTER_DW in the configured string, pointing the
            // connection at another database on the same server, e.g. "DW_LC131_LC_0".
            return ConfigurationManager.ConnectionStrings["TorravoConnection"].ConnectionString.Replace("MASTER_DW", banco);
        }

        public static void Sql(string sql, string banco = "MASTER_DW")
        {
            Executa(sql, banco);
        }

        /// <summary>SQL na MASTER_DW com os valores do teste como parâmetros.</summary>
        public static void Sql(string sql, params SqlParameter[] parametros)
        {
            Executa(sql, "MASTER_DW", parametros);
        }

        public static object Valor(string sql, params SqlParameter[] parametros)
        {
            return Executa(sql, "MASTER_DW", parametros);
        }

        /// <summary>
        /// Every helper query ends here, with a new connection per call that is disposed on return.
        /// ExecuteScalar gives the first column of the first row, or null when the batch yields no
        /// rows, which is how tests assert that a row is gone.
        /// </summary>
        private static object Executa(string sql, string banco, params SqlParameter[] parametros)
        {
            using (var conexao = new SqlConnection(ConnectionString(banco)))
            {
                conexao.Open();
                var comando = new SqlCommand(sql, conexao);
                comando.Parameters.AddRange(parametros);
                return comando.ExecuteScalar();
            }
        }

        /// <summary>Registra a base do DW em DBDESTINO; com origem, também a base do GP de onde vem (DBORIGEM e CONFIGDB, com o mesmo id).</summary>
        public static void RegistraBase(int id, string banco, string dono, int area, int ano, string origem = null)
        {
            var sql = "INSERT INTO DBDESTINO (ID_DBDESTINO, NM_DBDESTINO, NM_PROPRIETARIO, ID_AREA, DT_ANOEXERCICIO) VALUES (@id, @banco, @dono, @area, @ano)";
            if (origem != null)
                sql += " INSERT INTO DBORIGEM (ID_DBORIGEM, NM_PROPRIETARIO, NM_DBORIGEM) VALUES (@id, @dono, @origem) INSERT INTO CONFIGDB (ID_DBDESTINO, ID_DBORIGEM) VALUES (@id, @id)";
            // @origem is always added, as DBNull when origem is null, although the SQL only refers
            // to it when an origem is given.
            Sql(sql, new SqlParameter("@id", id), new SqlParameter("@banco", banco), new SqlParameter("@dono", dono), new SqlParameter("@area", area),
                new SqlParameter("@ano", ano), new SqlParameter("@origem", (object)origem ?? DBNull.Value));
        }

        /// <summary>Cria a base do DW (CREATE DATABASE e o script da família) se ainda não existe.</summary>
        public static void CriaBase(string banco, string familia)
        {
            // Any SqlException ends the method, so a database that already exists keeps its schema
            // and data, and the family script is not run again.
            try { Sql("CREATE DATABASE " + banco); }
            catch (SqlException) { return; }
            // Reads Database/<familia>.sql under the repository folder and runs the whole file as
            // a single batch inside the new database.
            Sql(File.ReadAllText(Path.Combine(PastaDoRepositorio(), "Database", familia + ".sql")), banco);
        }

        /// <summary>
        /// A posted file whose content is the UTF-8 bytes of a string. InputStream returns a new
        /// stream at position 0 on every read, and SaveAs writes the same bytes, so a test can read
        /// the saved file back as text.
        /// </summary>
        public class ArquivoPostado : HttpPostedFileBase
        {
            private readonly string _nome;
            private readonly byte[] _conteudo;

            public ArquivoPostado(string nome, string conteudo)
            {
                _nome = nome;
                _conteudo = System.Text.Encoding.UTF8.GetBytes(conteudo);
            }

            public override string FileName { get { return _nome; } }
            public override int ContentLength { get { return _conteudo.Length; } }
            public override Stream InputStream { get { return new MemoryStream(_conteudo); } }
            public override void SaveAs(string filename) { File.WriteAllBytes(filename, _conteudo); }
        }

        /// <summary>
        /// Session is null, and Items is a private Hashtable for this context. Members left
        /// unoverridden keep the base class behaviour of throwing NotImplementedException.
        /// </summary>
        private class ContextoHttp : HttpContextBase
        {
            private readonly Requisicao _requisicao;
            private readonly Servidor _servidor = new Servidor();
            private readonly System.Collections.IDictionary _itens = new System.Collections.Hashtable();

            public ContextoHttp(NameValueCollection form, string verbo) { _requisicao = new Requisicao(form, verbo); }
            public override HttpRequestBase Request { get { return _requisicao; } }
            public override HttpServerUtilityBase Server { get { return _servidor; } }
            public override System.Collections.IDictionary Items { get { return _itens; } }
            public override HttpSessionStateBase Session { get { return null; } }
        }

        /// <summary>
        /// QueryString, Headers and ServerVariables come back as new, empty collections on each
        /// read. Url and ApplicationPath are fixed, and only Form and HttpMethod come from Prepara.
        /// </summary>
        private class Requisicao : HttpRequestBase
        {
            private readonly NameValueCollection _form;
            private readonly string _verbo;
            public Requisicao(NameValueCollection form, string verbo) { _form = form; _verbo = verbo; }
            public override NameValueCollection Form { get { return _form; } }
            public override NameValueCollection QueryString { get { return new NameValueCollection(); } }
            public override string ApplicationPath { get { return "/"; } }
            public override Uri Url { get { return new Uri("http://127.0.0.1/"); } }
            public override string HttpMethod { get { return _verbo; } }
            public override NameValueCollection Headers { get { return new NameValueCollection(); } }
            public override NameValueCollection ServerVariables { get { return new NameValueCollection(); } }
        }

        private class Servidor : HttpServerUtilityBase
        {
            public override string MapPath(string path)
            {
                var caminho = Caminho(path);
                // Creates only the parent folder of the mapped path, after trimming a trailing
                // separator. For example, MapPath("~/pronimtb/Imagens/") creates Raiz/pronimtb but
                // not Imagens, which is why tests create the Imagens folder themselves.
                Directory.CreateDirectory(Path.GetDirectoryName(caminho.TrimEnd(Path.DirectorySeparatorChar)));
                return caminho;
            }
        }
    }

    /// <summary>
    /// The assembly attribute names this class, so xUnit builds it once before discovery; the
    /// constructor only forces Ambiente's static constructor to run.
    /// </summary>
    public class Inicializacao : Xunit.Sdk.XunitTestFramework
    {
        public Inicializacao(Xunit.Abstractions.IMessageSink mensagens) : base(mensagens)
        {
            Ambiente.Inicia();
        }
    }
}
