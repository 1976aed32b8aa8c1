/*
 * Shows the home page view, with no model, to authenticated users only.
 */
using System.Web;
using System.Web.Mvc;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.AplicacaoAdmTB;
using System;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
