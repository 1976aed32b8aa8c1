/*
 * Web API actions that return every entity, or one entity by its string id. Each call builds a new
 * entity application object through EntidadesAplicacaoConstrutor.
 */
using System.Collections.Generic;
using System.Web.Http;
using Torravo.TB.Modelo.Dominio;
using System.Net.Http;

namespace Torravo.TB.Controllers
{
    public class EntidadesAPIController : ApiController
    {
        public IEnumerable<Entidade> Get()
        {
            var appEntidades = Torravo.TB.AplicacaoAdmTB.EntidadesAplicacaoConstrutor.EntidadeAplicacaoADO();
            return appEntidades.ListarTodos();
        }

        public Entidade Get(string id)
        {
            var appEntidades = Torravo.TB.AplicacaoAdmTB.EntidadesAplicacaoConstrutor.EntidadeAplicacaoADO();

            return appEntidades.ListarPorId(id);
        }
    }
}
