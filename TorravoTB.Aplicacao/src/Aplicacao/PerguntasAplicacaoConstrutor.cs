/*
 * Factory that builds a PerguntasAplicacao over a new PerguntasRepositorioADO on each call.
 */
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.Aplicacao
{
	public class PerguntasAplicacaoConstrutor
	{
		public static PerguntasAplicacao PerguntasAplicacaoADO()
		{
			return new PerguntasAplicacao(new PerguntasRepositorioADO());
		}
	}
}
