using LicenseValidatorObtaLia;
using System;
using System.Configuration;
using System.IO;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.DominioAdmTB.Dominio;

namespace Torravo.TB.Controllers
{
    /// <summary>
    /// Verifica a licença antes de toda ação (filtro global), menos as do LicencaController: licença
    /// recusada ou arquivo ausente levam a Licenca/Invalida com os motivos; licença aceita grava a data
    /// da verificação. Caminho relativo em Parametros.dsCaminhoLic é relativo à pasta da aplicação.
    /// </summary>
    public class LicencaFilter : IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext.Controller is LicencaController) return;

            LicencaAplicacao appLicenca = LicencaAplicacaoConstrutor.LicencaAplicacaoADO();
            Licenca lic = appLicenca.ObterLicenca();
            string caminho = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, lic.Caminho);
            string motivo;
            try
            {
                LicenseValidator licenca = new LicenseManager(caminho, ConfigurationManager.AppSettings["CodigoAplicacao"], lic.DataUltimaVerificacao).Current;
                if (licenca.IsValid)
                {
                    lic.DataUltimaVerificacao = licenca.LastVerificationDate;
                    appLicenca.Salvar(lic);
                    return;
                }
                motivo = string.Join(Environment.NewLine, licenca.ErrorMessage);
            }
            catch (FileNotFoundException ex)
            {
                motivo = ex.Message;
            }

            filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary { { "controller", "Licenca" }, { "action", "Invalida" }, { "message", motivo } });
        }
    }
}
