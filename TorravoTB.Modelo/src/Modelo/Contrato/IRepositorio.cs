/*
 * Generic contract for reference-type repositories: save, delete and fetch by string id, list all,
 * plus BuscarEstado and BuscarGP.
 */
using System.Collections.Generic;

namespace Torravo.TB.Modelo.Contrato
{
    public interface IRepositorio<T> where T : class
    {
        void Salvar(T Entidade);
        

        void Excluir(string id);

        IEnumerable<T> ListarTodos();

       T ListarPorId(string id);

        //Buscar Estado
        string BuscarEstado();

        string BuscarGP();
    }
}
