/*
 * Gives read-only access to users through the injected IRepositorio<Usuario>: the full list and a
 * lookup by string id, each returned as the repository gives it, with no save or delete offered.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class UsuarioAplicacao
    {
        private readonly IRepositorio<Usuario> repositorio;

        public UsuarioAplicacao(IRepositorio<Usuario> repo)
        {
            this.repositorio = repo;
        }
        public IEnumerable<Usuario> ListaUsuario()
        {
            return this.repositorio.ListarTodos();
        }

        public Usuario ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }


    }
}
