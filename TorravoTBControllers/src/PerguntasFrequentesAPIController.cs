/*
 * Gives read-only Web API access to frequently asked questions: Get() returns the full list, and
 * Get(id) passes the string id to ListarPorId. Each call builds its own PerguntasAplicacao.
 */
using Torravo.TB.Aplicacao;
using Torravo.TB.Modelo.Dominio;
using System.Collections.Generic;
using System.Web.Http;

namespace Torravo.TB.Controllers
{
    public class PerguntasFrequentesAPIController : ApiController
    {
        public IEnumerable<Perguntas> Get()
        {
            PerguntasAplicacao appPer = PerguntasAplicacaoConstrutor.PerguntasAplicacaoADO();
            return appPer.ListarTodos();
        }

        public Perguntas Get(string id)
        {
            PerguntasAplicacao appPer = PerguntasAplicacaoConstrutor.PerguntasAplicacaoADO();
            return appPer.ListarPorId(id);
        }
    }
}
