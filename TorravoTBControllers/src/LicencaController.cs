/*
 * Shows the invalid-licence page with a text that names the company and the reason the licence was
 * rejected.
 */
using Torravo.TB.AplicacaoAdmTB;
using System;
using System.Web.Mvc;
namespace Torravo.TB.Controllers
{
    public class LicencaController : Controller
    {
        public ActionResult Invalida(string message)
        {
            EmpresaAplicacao appEmpresa = EmpresaAplicacaoConstrutor.EmpresaAplicacaoADO();

            string texto = string.Empty;
            // When ListaEmpresa returns null or empty, generic company wording and a fixed reason
            // replace the message argument; otherwise the company name and message are used.
            // Newlines become <br/> for HTML display.
            if (string.IsNullOrEmpty(appEmpresa.ListaEmpresa()))
            {
                texto = string.Format("A Empresa não possui uma licença válida para o portal TB, até que esta situação seja regularizada o portal ficará indisponível para o uso. O erro indicado como razão para invalidar a licença é: {0}", "A licença não foi inserida no DW ! ").Replace(Environment.NewLine, "<br/>");
            }
            else
            {
                texto = string.Format("A {0} não possui uma licença válida para o portal TB, até que esta situação seja regularizada o portal ficará indisponível para o uso. O erro indicado como razão para invalidar a licença é: {1}", appEmpresa.ListaEmpresa(), message).Replace(Environment.NewLine, "<br/>");
            }

            // The text is passed as the view model, with the default view and master names.
            return View(null, null, texto);
        }
    }
}
