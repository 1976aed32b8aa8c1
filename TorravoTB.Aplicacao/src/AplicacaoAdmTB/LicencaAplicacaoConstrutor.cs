/*
 * Returns a new LicencaAplicacao wired to a LicencaRepositorioADO, with one repository per call.
 */
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class LicencaAplicacaoConstrutor
    {
        public static LicencaAplicacao LicencaAplicacaoADO()
        {
            return new LicencaAplicacao(new LicencaRepositorioADO());
        }

    }
}
