/*
 * Factory that pairs a ParametrosPortalAplicacao with a new ADO repository, creating a fresh pair
 * on every call.
 */
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.Aplicacao
{
	public class ParametrosPortalAplicacaoConstrutor
	{
		public static ParametrosPortalAplicacao ParametrosPortalAplicacaoADO()
		{
			return new ParametrosPortalAplicacao(new ParametrosPortalRepositorioADO());
		}
	}
}
