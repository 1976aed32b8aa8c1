/*
 * Thin application layer for Perguntas: every call forwards unchanged to the injected
 * IRepositorio<Perguntas>, so storage behavior, including for unknown ids, comes from whichever
 * repository the constructor received, such as the ADO one built by PerguntasAplicacaoConstrutor.
 */
using System.Collections.Generic;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;

namespace Torravo.TB.Aplicacao
{
	public class PerguntasAplicacao
	{
		private readonly IRepositorio<Perguntas> repositorio;

		public PerguntasAplicacao(IRepositorio<Perguntas> repo)
		{
			repositorio = repo;
		}

		public void Salvar(Perguntas pergunta)
		{
			this.repositorio.Salvar(pergunta);
		}

		public void Excluir(string idpergunta)
		{
			this.repositorio.Excluir(idpergunta);
		}

        public IEnumerable<Perguntas> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }

        public Perguntas ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }
	}
}
