/*
 * Returns a new LicitacaoAplicacao wired to a LicitacaoRepositorioADO, with one repository per
 * call.
 */
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class LicitacaoConstrutor
    {
        public static LicitacaoAplicacao LicitacaoADO()
        {
            return new LicitacaoAplicacao(new LicitacaoRepositorioADO());
        }

    }
}
