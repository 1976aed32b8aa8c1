/*
 * Shows and saves the single portal responsible record. GET loads the first stored Responsavel and
 * blanks its password fields before rendering. POST saves the submitted record and re-renders the
 * view with a message.
 */
using Torravo.TB.Aplicacao;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Modelo.Dominio;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class ResponsavelPortalController : Controller
    {
        private readonly ResponsavelAplicacao appResponsavel;

        public ResponsavelPortalController()
        {
            appResponsavel = ResponsavelAplicacaoConstrutor.ResponsavelAplicacaoADO();
        }

        public ActionResult ResponsavelPortal()
        {
            Responsavel responsavel = appResponsavel.ListarTodos().FirstOrDefault();




            // With no stored record, the view receives a null model. Any password value other than
            // "", including null, becomes "", so stored passwords are not sent to the form.
            if (responsavel != null)
            {
                if (responsavel.dsSenhaEmail != "")
                {
                    responsavel.dsSenhaEmail = "";
                }
                if (responsavel.dsSenha != "")
                {
                    responsavel.dsSenha = "";
                }

            }


            return View(responsavel);
        }

        [HttpPost]
        public ActionResult ResponsavelPortal(Responsavel responsavel)
        {
            string msg = string.Empty;
            TipoMensagem tipo = TipoMensagem.AVISO_SUCESSO;

            int idInformacoesResponsavelPortal = responsavel.idInformacoesResponsavelPortal;
            if (ModelState.IsValid)
            {
                try
                {
                    appResponsavel.Salvar(responsavel);
                    msg = "Registro salvo com sucesso!";

                }
                catch
                {
                    // The exception itself is discarded, and only a generic message is shown.
                    msg = "Erro ao salvar o registro!";
                    tipo = TipoMensagem.AVISO_ERRO;
                }
            }
            else
            {
                // An invalid model passes a null message with the default AVISO_SUCESSO type.
                msg = null;
            }
            // View() is given no model object, unlike the GET action.
            return View().ComMensagem(msg, tipo);
        }

    }
}
