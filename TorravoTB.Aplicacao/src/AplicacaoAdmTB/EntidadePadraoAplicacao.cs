/*
 * Wraps a repository of EntidadePadrao records. Save, delete, list and lookup go through the
 * injected IRepositorio. The flag, year, combo and LC-check queries each construct a fresh
 * EntidadePadraoRepositorioADO and call its own methods directly, so they reach the ADO store
 * whichever repository was injected.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Repositorio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class EntidadePadraoAplicacao
    {
        private readonly IRepositorio<EntidadePadrao> repositorio;

        public EntidadePadraoAplicacao(IRepositorio<EntidadePadrao> repo)
        {
            this.repositorio = repo;
        }

        public void Salvar(EntidadePadrao entidadePadrao)
        {
            this.repositorio.Salvar(entidadePadrao);
        }

        public void Excluir(string idEntidade)
        {
            this.repositorio.Excluir(idEntidade);
        }

        public IEnumerable<EntidadePadrao> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }

        public EntidadePadrao ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }
        /// <summary>
        /// Like the other specialised queries below, this builds its own repository on each call
        /// instead of using the injected one, so a substituted repository does not change its
        /// result.
        /// </summary>
        public IEnumerable<EntidadePadrao> ListarEntidadesPadraoFlag()
        {
            EntidadePadraoRepositorioADO ent = new EntidadePadraoRepositorioADO();

            return ent.ListarTodasEntidadesPadraoFlag();
        }

        public IEnumerable<EntidadePadrao> ListarAnosFiltroEntidade(string pBanco)
        {
            EntidadePadraoRepositorioADO ent = new EntidadePadraoRepositorioADO();

            return ent.ListarTodosAnosEntidadeCarregados(pBanco);
        }

        public IEnumerable<EntidadePadrao> ListarEntidadesPadrao()
        {
            EntidadePadraoRepositorioADO ent = new EntidadePadraoRepositorioADO();

            return ent.ListarTodasEntidadesPadrao();
        }

        /// <summary>
        /// Returns the integer from the repository's LC check as is; what its values mean is set by
        /// that repository.
        /// </summary>
        public int VerificaSeExisteCargaLC()
        {
            return new EntidadePadraoRepositorioADO().verificaSeExisteLC();
        }
        public IEnumerable<EntidadePadrao> ListarTodosCombo()
        {
            return new EntidadePadraoRepositorioADO().ListarTodasEntidadesPadrao();
        }
    }
}
