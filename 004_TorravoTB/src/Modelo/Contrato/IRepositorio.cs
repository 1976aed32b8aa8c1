using System.Collections.Generic;

namespace Torravo.TB.Modelo.Contrato
{
    /// <summary>
    /// Generic repository contract; the id and key for deletion are passed as strings whatever the
    /// entity key type.
    /// </summary>
    public interface IRepositorio<T> where T : class
    {
        void Salvar(T Entidade);
        

        /// <summary>
        /// The parameter is a key, not an entity, despite its name.
        /// </summary>
        void Excluir(string Entidade);

        IEnumerable<T> ListarTodos();

       T ListarPorId(string id);

        //Buscar Estado
        string BuscarEstado();

        string BuscarGP();
    }
}
