/*
 * Wires startup: API routes and the license filter in Web API, then the same filter and the
 * default route in MVC.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace Torravo.TB.Controllers
{
    /// <summary>
    /// Início da aplicação (Global.asax): rotas da Web API e do MVC e o filtro da licença nos dois.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Web API routes are registered before the MVC route table is filled, so "api/..."
            // paths are not taken by the catch-all Default route.
            GlobalConfiguration.Configure(RegistraRotasApi);
            RegistraFiltros(GlobalFilters.Filters);
            RegistraRotas(RouteTable.Routes);
        }

        public static void RegistraFiltros(GlobalFilterCollection filtros)
        {
            // MVC global filters do not reach Web API controllers, which is why RegistraRotasApi
            // adds a second instance to the API configuration.
            filtros.Add(new LicencaFilter());
        }

        public static void RegistraRotasApi(HttpConfiguration config)
        {
            config.Filters.Add(new LicencaFilter());
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
        }

        public static void RegistraRotas(RouteCollection rotas)
        {
            rotas.IgnoreRoute("{resource}.axd/{*pathInfo}");
            rotas.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
