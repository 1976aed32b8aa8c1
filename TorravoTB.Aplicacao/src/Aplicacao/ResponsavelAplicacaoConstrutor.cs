/*
 * Factory that builds a ResponsavelAplicacao over a new ResponsavelRepositorioADO on each call.
 */
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.Aplicacao
{
	public class ResponsavelAplicacaoConstrutor
	{
		public static ResponsavelAplicacao ResponsavelAplicacaoADO()
		{
			return new ResponsavelAplicacao(new ResponsavelRepositorioADO());
		}
	}
}
