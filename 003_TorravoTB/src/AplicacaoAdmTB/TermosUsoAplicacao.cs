using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Repositorio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class TermosUsoAplicacao
    {
        private readonly IRepositorio<TermosUso> termosUso;

        public TermosUsoAplicacao(IRepositorio<TermosUso> repo)
        {
            this.termosUso = repo;
        }
        public IEnumerable<TermosUso> Listar()
        {
            return this.termosUso.ListarTodos();
        }

        public TermosUso ListarPorId(string id)
        {
            return this.termosUso.ListarPorId(id);
        }

        public void salvar(TermosUso terUso)
        {
            this.termosUso.Salvar(terUso);
        }

    }
}
