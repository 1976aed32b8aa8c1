/*
 * Returns a new EntidadesAplicacao wired to an EntidadeRepositorioADO, with one repository
 * instance per call.
 */
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class EntidadesAplicacaoConstrutor
    {
        public static EntidadesAplicacao EntidadeAplicacaoADO()
        {
            return new EntidadesAplicacao(new EntidadeRepositorioADO());

        }
    }
}
