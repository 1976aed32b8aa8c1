/*
 * Reads and saves terms-of-use records through the injected IRepositorio<TermosUso>. Each method
 * passes its argument straight to the repository and returns what it gives back; the lowercase
 * salvar is the save entry point.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Repositorio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class TermosUsoAplicacao
    {
        private readonly IRepositorio<TermosUso> repositorio;

        public TermosUsoAplicacao(IRepositorio<TermosUso> repo)
        {
            this.repositorio = repo;
        }
        public IEnumerable<TermosUso> Listar()
        {
            return this.repositorio.ListarTodos();
        }

        public TermosUso ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }

        public void salvar(TermosUso terUso)
        {
            this.repositorio.Salvar(terUso);
        }

    }
}
