/*
 * Offers entity operations in two groups. Save, delete, list and lookup pass straight to the
 * injected IRepositorio<Entidade>. The year, entity and managing-unit lists build a new
 * UtilRepositorioADO on each call and return its Util rows. No state is shared beyond the injected
 * repository, so calls can come in any order.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class EntidadesAplicacao
    {
        private readonly IRepositorio<Entidade> repositorio;

        public EntidadesAplicacao(IRepositorio<Entidade> repo)
        {
            this.repositorio = repo;
        }

        public void Salvar(Entidade entidade)
        {
            this.repositorio.Salvar(entidade);
        }

        public void Excluir(string idEntidade)
        {
            this.repositorio.Excluir(idEntidade);
        }

        public IEnumerable<Entidade> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }

        public Entidade ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }

        /// <summary>
        /// Each Util query constructs its own UtilRepositorioADO, so these lists do not depend on
        /// which repository was passed to the constructor.
        /// </summary>
        public IEnumerable<Util> ListarAnos()
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodosAnos();
        }

        public IEnumerable<Util> ListarEntidades(int idArea, int anoExercicio)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodasEntidades(4, anoExercicio);
        }

        public IEnumerable<Util> ListarUnidadesGestoras(int idArea, string banco, int AnoVigencia)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();
            return ent.ListarUnidadesgestoras(4, banco, AnoVigencia);
        }
    }
}
