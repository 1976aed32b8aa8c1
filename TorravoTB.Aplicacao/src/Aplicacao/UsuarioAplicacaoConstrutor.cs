/*
 * Factory that builds a UsuarioAplicacao over a new UsuarioRepositorioADO on each call.
 */
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.Aplicacao
{
	public class UsuarioAplicacaoConstrutor
	{
		public static UsuarioAplicacao UsuarioAplicacaoADO()
		{
			return new UsuarioAplicacao(new UsuarioRepositorioADO());
		}

	}
}
