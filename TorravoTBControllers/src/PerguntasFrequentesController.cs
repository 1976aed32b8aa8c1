/*
 * Backs the FAQ admin screen. The page action only renders the view, while Gravar and Excluir are
 * POST endpoints that save or delete one question through the application object built in the
 * constructor. Neither returns content.
 */
using Torravo.TB.Aplicacao;
using Torravo.TB.Modelo.Dominio;
using System.Web.Mvc;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class PerguntasFrequentesController : Controller
    {

        private readonly PerguntasAplicacao appPergunta;

        public PerguntasFrequentesController()
        {
            appPergunta = PerguntasAplicacaoConstrutor.PerguntasAplicacaoADO();
        }

        public ActionResult PerguntasFrequentes()
        {
            return View();
        }

        /// <summary>
        /// Request validation is turned off, so the question and answer may contain HTML markup
        /// without the request being rejected.
        /// </summary>
        [ValidateInput(false)]
        [HttpPost]
        public void Gravar(int idPergunta, string dsPergunta, string dsResposta, bool inVisivelPortal, int inOrdemExibicao, string inPerguntaPadrao)
        {
            // Both question and answer must be non-empty. Otherwise nothing is saved and the call
            // still ends without error.
            if (!string.IsNullOrEmpty(dsPergunta) && !string.IsNullOrEmpty(dsResposta))
            {
                Perguntas per = new Perguntas()
                {
                    PerguntaID = idPergunta,
                    descricaoPergunta = dsPergunta,
                    descricaoResposta = dsResposta,
                    inOrdemExibicao = inOrdemExibicao,
                    inVisivelPortal = inVisivelPortal,
                    inPerguntaPadrao = inPerguntaPadrao

                };
                appPergunta.Salvar(per);
            }
        }

        [HttpPost]
        public void Excluir(string idPergunta)
        {
            appPergunta.Excluir(idPergunta);
        }

    }

}
