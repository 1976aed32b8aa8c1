/*
 * Exercises the publications controller against a freshly seeded database, checking each outcome
 * three ways: through the controller's own list actions, through direct SQL reads, and through the
 * upload folder on disk. Each test builds its names from a new GUID and later finds its rows and
 * files by those names. Most calls get a fresh controller from Controlador, so nothing carries
 * from one action to the next except what reached the database or disk.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Controllers;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Dominio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Temas e arquivos de publicação (JOBS.md #9 e #10), sobre as áreas, temas e relatórios que
    /// EmpresaAplicacao.ListaEmpresa grava numa base nova.
    /// </summary>
    public class PublicacoesTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this seeding runs before
        /// every test.
        /// </summary>
        public PublicacoesTests()
        {
            EmpresaAplicacaoConstrutor.EmpresaAplicacaoADO().ListaEmpresa();
        }

        /// <summary>
        /// Hands out a new prepared controller per call, so no controller state leaks between
        /// actions; a test that needs another HTTP method calls Ambiente.Prepara itself.
        /// </summary>
        private static PublicacoesController Controlador()
        {
            return Ambiente.Prepara(new PublicacoesController());
        }

        /// <summary>
        /// Casts the JSON payload back to the sequence the action stored in it; the cast throws if
        /// Data holds something else.
        /// </summary>
        private static IEnumerable<T> Lista<T>(JsonResult resultado)
        {
            return (IEnumerable<T>)resultado.Data;
        }

        /// <summary>
        /// Finds a seeded theme's id by its exact name, so the tests depend on the seed containing
        /// that name.
        /// </summary>
        private static int TemaSemeado(string nome)
        {
            return Convert.ToInt32(Ambiente.Valor("SELECT ID_TEMA FROM ARQUIVOS_TEMAS WHERE DS_NOME_TEMA = @nome", new SqlParameter("@nome", nome)));
        }

        /// <summary>
        /// SingleOrDefault gives null when no listed file has that upload name and throws if two
        /// do, so the tests use it both to fetch a row and to prove a row is gone.
        /// </summary>
        private static Arquivos ArquivoListado(string nome)
        {
            return Lista<Arquivos>(Controlador().ListarArquivos()).SingleOrDefault(a => a.ArquivoUpload == nome);
        }

        [Fact]
        public void TemaGravadoListadoEditadoEExcluido()
        {
            // The "N" format gives 32 hex digits with no hyphens, keeping this name apart from
            // rows left by other runs.
            var nome = "Tema " + Guid.NewGuid().ToString("N");
            // Id 0 makes this an insert; the null default flag comes back listed as "N".
            Controlador().GravarTemas(0, 2, nome, "Descrição", true, null);

            // Single also proves the insert produced exactly one row with this name.
            var tema = Lista<Temas>(Controlador().ListarTemas()).Single(t => t.dsNomeTema == nome);
            Assert.Equal(2, tema.idAreaTema);
            Assert.Equal("N", tema.inTemaPadrao);
            Assert.Contains(Lista<Temas>(Controlador().ListarTemasAtivos()), t => t.idTemaHidden == tema.idTemaHidden);

            // Passing the existing id turns the same call into an update, here also deactivating
            // the theme.
            Controlador().GravarTemas(tema.idTemaHidden, 2, nome + " editado", "Outra", false, "N");
            var editado = Lista<Temas>(Controlador().ListarTemas()).Single(t => t.idTemaHidden == tema.idTemaHidden);
            Assert.Equal(nome + " editado", editado.dsNomeTema);
            Assert.False(editado.inTemaAtivo);
            // An inactive theme leaves the active list but stays in the full list.
            Assert.DoesNotContain(Lista<Temas>(Controlador().ListarTemasAtivos()), t => t.idTemaHidden == tema.idTemaHidden);

            // Um nome maior que a coluna (200) o banco recusa, e a recusa chega a quem gravou.
            Assert.Throws<SqlException>(() => Controlador().GravarTemas(tema.idTemaHidden, 2, new string('x', 201), "Outra", false, "N"));
            // The name still matches the previous edit, so the rejected update left the row
            // unchanged.
            Assert.Equal(nome + " editado", Lista<Temas>(Controlador().ListarTemas()).Single(t => t.idTemaHidden == tema.idTemaHidden).dsNomeTema);

            // This action takes the id as a string.
            Controlador().ExcluirTema(tema.idTemaHidden.ToString());
            Assert.DoesNotContain(Lista<Temas>(Controlador().ListarTemas()), t => t.idTemaHidden == tema.idTemaHidden);
        }

        [Fact]
        public void ArquivoEnviadoSubstituidoEExcluido()
        {
            var marca = Guid.NewGuid().ToString("N");
            var arquivo = new Arquivos { idArea = 2, idTema = TemaSemeado("Licitações"), dsNomeResumido = "Edital", AnoVigencia = 2024, ArquivoUpload = "edital-" + marca + ".pdf" };
            Controlador().Arquivos(arquivo, new Ambiente.ArquivoPostado(arquivo.ArquivoUpload, "primeiro"));

            // A file in area 2 is expected under the Administracao_Geral folder.
            var primeiro = Ambiente.Caminho("/pronimtb/Upload/Administracao_Geral/" + arquivo.ArquivoUpload);
            Assert.Equal("primeiro", File.ReadAllText(primeiro));
            var listado = ArquivoListado(arquivo.ArquivoUpload);
            Assert.Equal("Licitações", listado.dsTema);
            // Data is a boxed bool, so Equals(true) compares values rather than references.
            Assert.True(Controlador().VereficaArquivoExiste(arquivo.idTema, arquivo.ArquivoUpload).Data.Equals(true));

            // Outro arquivo na mesma linha: o anterior sai do disco.
            listado.ArquivoUpload = "ata-" + marca + ".docx";
            // Reusing the listed object keeps its idArquivo, so this replaces the file on the same
            // row.
            Controlador().Arquivos(listado, new Ambiente.ArquivoPostado(listado.ArquivoUpload, "segundo"));
            var segundo = Ambiente.Caminho("/pronimtb/Upload/Administracao_Geral/" + listado.ArquivoUpload);
            Assert.False(File.Exists(primeiro));
            Assert.Equal("segundo", File.ReadAllText(segundo));
            // The same id under the new name shows that the row was updated in place and no new
            // row was added.
            Assert.Equal(listado.idArquivo, ArquivoListado(listado.ArquivoUpload).idArquivo);
            Assert.Null(ArquivoListado(arquivo.ArquivoUpload));

            // Deleting the row must also remove its file from disk.
            Controlador().ExcluirArquivo(listado.idArquivo);
            Assert.False(File.Exists(segundo));
            Assert.Null(ArquivoListado(listado.ArquivoUpload));
        }

        [Fact]
        public void ExtensaoRecusadaNaoGravaNada()
        {
            var nome = "planilha-" + Guid.NewGuid().ToString("N") + ".exe";
            // Area 0 maps to the Outros folder, and the .exe extension is the one expected to be
            // refused.
            var resultado = Controlador().Arquivos(new Arquivos { idArea = 0, idTema = TemaSemeado("Outros"), ArquivoUpload = nome }, new Ambiente.ArquivoPostado(nome, "x"));

            // A refused extension sends the user back to the Arquivos action instead of saving.
            Assert.Equal("Arquivos", ((RedirectToRouteResult)resultado).RouteValues["action"]);
            Assert.False(File.Exists(Ambiente.Caminho("/pronimtb/Upload/Outros/" + nome)));
            Assert.Null(ArquivoListado(nome));
        }

        [Fact]
        public void ExcluirTemaSoPorPost()
        {
            // With a GET request no action is selected, which shows ExcluirTema answers only to
            // POST, the method Controlador's default preparation allows.
            Assert.Null(Ambiente.AcaoEscolhida(Ambiente.Prepara(new PublicacoesController(), null, "GET"), "ExcluirTema"));
            Assert.NotNull(Ambiente.AcaoEscolhida(Controlador(), "ExcluirTema"));
        }

        [Fact]
        public void DescricaoENomeSaoDoRelatorioDoTemaEscolhido()
        {
            // Os relatórios vêm numerados por tema (ID_RELATORIO); o de um tema que não é o primeiro
            // não pode trazer a descrição do relatório de mesmo número de outro tema.
            var idTema = TemaSemeado("Contas Públicas (Financeira)");
            // Takes the theme's first report, whose number can also exist under another theme.
            var relatorio = Lista<Util>(Controlador().RelatoriosEspecificos(idTema)).First();
            // The expected text is filtered by both theme and report number, matching the pair
            // that must decide the lookup.
            var esperado = (string)Ambiente.Valor("SELECT DS_OBJETIVO FROM ARQUIVOS_RELATORIOS_ESPECIFICOS WHERE ID_TEMA = @tema AND ID_RELATORIO = @relatorio",
                new SqlParameter("@tema", idTema), new SqlParameter("@relatorio", relatorio.idRelatorioEspecifico));

            var resultado = (JsonResult)Controlador().BuscarDescricaoRelatorio(relatorio.idRelatorioEspecifico, idTema);
            // Data is an anonymous object, so the property is read by reflection under its name
            // exactly as spelled.
            Assert.Equal(esperado, (string)resultado.Data.GetType().GetProperty("dsDiscricaoRelatorio").GetValue(resultado.Data));

            // Editado, o arquivo do relatório guarda o nome do relatório (o mesmo número, no seu tema).
            var arquivo = new Arquivos { idArea = 4, idTema = idTema, RelEspecifico = true, idRelatorioEspecifico = relatorio.idRelatorioEspecifico, ArquivoUpload = "rel-" + Guid.NewGuid().ToString("N") + ".pdf" };
            Controlador().Arquivos(arquivo, new Ambiente.ArquivoPostado(arquivo.ArquivoUpload, "rel"));
            var listado = ArquivoListado(arquivo.ArquivoUpload);
            // Resubmitting with no file is an edit without an upload, which fills DS_NOME_REDUZIDO
            // from the chosen report.
            Controlador().Arquivos(listado, null);
            Assert.Equal(relatorio.nmRelatorioEspecifico, Ambiente.Valor("SELECT DS_NOME_REDUZIDO FROM ARQUIVOS_GERAIS WHERE ID_ARQUIVOS_GERAIS = @id", new SqlParameter("@id", listado.idArquivo)));
            // Removes the row and file so later runs do not find them.
            Controlador().ExcluirArquivo(listado.idArquivo);
        }
    }
}
