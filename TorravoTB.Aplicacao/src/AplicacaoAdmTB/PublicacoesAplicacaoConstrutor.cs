/*
 * Offers one factory per repository kind. Each returns a PublicacoesAplicacao whose constructor
 * overload is chosen by the repository's type, so only that kind's save, delete and list methods
 * are usable on the result.
 */
using Torravo.TB.RepositorioADOAdmTB;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class PublicacoesAplicacaoConstrutor
    {
        public static PublicacoesAplicacao TemasRepositorioADO()
        {
            return new PublicacoesAplicacao(new TemasRepositorioADO());
        }

        public static PublicacoesAplicacao ArquivosRepositorioADO()
        {
            return new PublicacoesAplicacao(new ArquivosRepositorioADO());
        }

        public static PublicacoesAplicacao SituacoesEmergenciaRepositorioADO()
        {
            return new PublicacoesAplicacao(new SituacoesEmergenciaRepositorioADO());
        }
    }
}
