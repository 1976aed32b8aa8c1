using LicenseValidatorObtaLia;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Hosting;
using System.Web.Http.Controllers;
using System.Web.Mvc;
using System.Web.Routing;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.DominioAdmTB.Dominio;

namespace Torravo.TB.Controllers
{
    /// <summary>
    /// Verifica a licença antes de toda ação do MVC (filtro global) e da Web API (filtro da configuração),
    /// menos as do LicencaController: licença recusada ou arquivo ausente levam a Licenca/Invalida com os
    /// motivos; licença aceita grava a data da verificação. Caminho relativo em Parametros.dsCaminhoLic é
    /// relativo à pasta da aplicação.
    /// </summary>
    public class LicencaFilter : IAuthorizationFilter, System.Web.Http.Filters.IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext.Controller is LicencaController) return;

            string motivo = MotivoDaRecusa();
            if (motivo == null) return;

            filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "controller", "Licenca" }, { "action", "Invalida" }, { "message", motivo } });
        }

        public bool AllowMultiple
        {
            get { return false; }
        }

        public Task<HttpResponseMessage> ExecuteAuthorizationFilterAsync(HttpActionContext actionContext, CancellationToken cancellationToken, Func<Task<HttpResponseMessage>> continuation)
        {
            string motivo = MotivoDaRecusa();
            if (motivo == null) return continuation();

            HttpRequestMessage requisicao = actionContext.Request;
            HttpResponseMessage resposta = requisicao.CreateResponse(HttpStatusCode.Redirect);
            resposta.Headers.Location = new Uri(requisicao.RequestUri, requisicao.GetRequestContext().VirtualPathRoot.TrimEnd('/') + "/Licenca/Invalida?message=" + Uri.EscapeDataString(motivo));
            return Task.FromResult(resposta);
        }

        /// <summary>Os motivos da recusa da licença, ou null com a licença aceita.</summary>
        private static string MotivoDaRecusa()
        {
            LicencaAplicacao appLicenca = LicencaAplicacaoConstrutor.LicencaAplicacaoADO();
            Licenca lic = appLicenca.ObterLicenca();
            string caminho = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, lic.Caminho);
            try
            {
                LicenseValidator licenca = new LicenseManager(caminho, ConfigurationManager.AppSettings["CodigoAplicacao"], lic.DataUltimaVerificacao).Current;
                if (licenca.IsValid)
                {
                    lic.DataUltimaVerificacao = licenca.LastVerificationDate;
                    appLicenca.Salvar(lic);
                    return null;
                }
                return string.Join(Environment.NewLine, licenca.ErrorMessage);
            }
            catch (FileNotFoundException ex)
            {
                return ex.Message;
            }
        }
    }
}
