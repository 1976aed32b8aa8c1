/*
 * Builds a PedidoAlteracaoSenhaAplicacao over a new PedidoSenhaRepositorioADO; since the class is
 * internal, it is reachable only within this assembly.
 */
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    class PedidoAlteracaoSenhaAplicacaoConstrutor
    {
        public static PedidoAlteracaoSenhaAplicacao PedidoAlteracaoSenhaAplicacaoADO()
        {
            return new PedidoAlteracaoSenhaAplicacao(new PedidoSenhaRepositorioADO());
        }
    }
}
