using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class UsuarioAplicacao
    {
        private readonly IRepositorio<Usuario> Usuario;

        public UsuarioAplicacao(IRepositorio<Usuario> repo)
        {
            this.Usuario = repo;
        }
        public IEnumerable<Usuario> ListaUsuario()
        {
            return this.Usuario.ListarTodos();
        }

        public Usuario ListarPorId(string id)
        {
            return this.Usuario.ListarPorId(id);
        }


    }
}
