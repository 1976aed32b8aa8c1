/*
 * Creates an EntidadePadraoAplicacao backed by a new EntidadePadraoRepositorioADO on each call.
 */
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class EntidadePadraoAplicacaoConstrutor
    {
        public static EntidadePadraoAplicacao EntidadeAplicacaoADO()
        {
            return new EntidadePadraoAplicacao(new EntidadePadraoRepositorioADO());
        }
    }
}
