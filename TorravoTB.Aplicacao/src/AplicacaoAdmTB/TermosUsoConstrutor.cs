/*
 * Returns a new TermosUsoAplicacao wired to a TermosUsoRepositorioADO, with one repository per
 * call.
 */
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class TermosUsoConstrutor
    {
        public static TermosUsoAplicacao TermosUsoAplicacaoADO()
        {
            return new TermosUsoAplicacao(new TermosUsoRepositorioADO());
        }

    }
}
