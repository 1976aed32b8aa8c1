/*
 * Checks frequently asked questions by writing through PerguntasFrequentesController and reading
 * through PerguntasFrequentesAPIController. Gravar with id 0 inserts a question, and with an
 * existing id it updates that question. A question flagged 'S' as a default survives Excluir, and
 * a question without its question or answer text is not stored.
 */
using System.Data.SqlClient;
using System.Linq;
using Torravo.TB.Controllers;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Perguntas frequentes (JOBS #5): Gravar e Excluir pelo controller, lidas pela API como a tela as lista.
    /// </summary>
    public class PerguntasFrequentesTests
    {
        [Fact]
        public void PerguntaGravadaEListadaAlteradaEExcluida()
        {
            var controlador = Ambiente.Prepara(new PerguntasFrequentesController());
            var api = new PerguntasFrequentesAPIController();

            // The arguments are the id, question, answer, portal visibility, display order and
            // default flag, as the reads below confirm.
            controlador.Gravar(0, "Como pedir uma informação?", "Pelo e-SIC.", true, 90, "N");
            var gravada = api.Get().Single(p => p.descricaoPergunta == "Como pedir uma informação?");
            Assert.Equal("N", gravada.inPerguntaPadrao);
            Assert.Equal(90, gravada.inOrdemExibicao);

            var id = gravada.PerguntaID.ToString();
            controlador.Gravar(gravada.PerguntaID, "Como pedir uma informação?", "Pelo e-SIC do portal.", false, 91, "N");
            var alterada = api.Get(id);
            Assert.Equal("Pelo e-SIC do portal.", alterada.descricaoResposta);
            Assert.False(alterada.inVisivelPortal);
            Assert.Equal(91, alterada.inOrdemExibicao);

            controlador.Excluir(id);
            // After Excluir, Get with the same id returns null.
            Assert.Null(api.Get(id));
        }

        [Fact]
        public void PerguntaPadraoNaoEExcluida()
        {
            // The default question is inserted with SQL, and its id is then read back by its text.
            Ambiente.Sql("INSERT INTO PERGUNTAS_FREQUENTES (DS_PERGUNTA, DS_RESPOSTA, IN_PERGUNTA_PADRAO, IN_VISIVEL_PORTAL, IN_ORDEM_EXIBICAO) VALUES ('Padrão de teste?', 'Fica.', 'S', 1, 95)");
            var id = Ambiente.Valor("SELECT ID_PERGUNTAS_FREQUENTES FROM PERGUNTAS_FREQUENTES WHERE DS_PERGUNTA = 'Padrão de teste?'").ToString();
            try
            {
                Ambiente.Prepara(new PerguntasFrequentesController()).Excluir(id);
                Assert.NotNull(new PerguntasFrequentesAPIController().Get(id));
            }
            finally
            {
                // Deleted with SQL, because Excluir leaves a default question in place.
                Ambiente.Sql("DELETE FROM PERGUNTAS_FREQUENTES WHERE ID_PERGUNTAS_FREQUENTES = @id", new SqlParameter("@id", id));
            }
        }

        [Fact]
        public void GravarSemPerguntaOuSemRespostaNaoGrava()
        {
            var controlador = Ambiente.Prepara(new PerguntasFrequentesController());
            var api = new PerguntasFrequentesAPIController();
            var antes = api.Get().Count();

            controlador.Gravar(0, "", "Resposta sem pergunta.", true, 1, "N");
            controlador.Gravar(0, "Pergunta sem resposta?", null, true, 1, "N");

            // Neither call adds a row: both the empty question and the null answer are refused.
            Assert.Equal(antes, api.Get().Count());
        }
    }
}
