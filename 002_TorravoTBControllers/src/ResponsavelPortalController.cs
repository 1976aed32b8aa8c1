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
                    msg = "Erro ao salvar o registro!";
                }
            }
            else
            {
                msg = null;
            }
            return View().ComMensagemDeSucesso(msg);
        }

    }
}
