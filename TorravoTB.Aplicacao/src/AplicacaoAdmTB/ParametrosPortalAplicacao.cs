/*
 * Exposes the portal parameters through the injected IRepositorio<ParametrosPortal>. Save, delete,
 * list and lookup pass straight through, and two lookups return single strings read by the
 * repository. The repository itself can also be handed out, so callers may reach members this
 * class does not wrap.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System.Collections.Generic;


namespace Torravo.TB.AplicacaoAdmTB
{
    public class ParametrosPortalAplicacao
    {
        private Contexto Conexao;
        private readonly IRepositorio<ParametrosPortal> repositorio;

        public ParametrosPortalAplicacao(IRepositorio<ParametrosPortal> repo)
        {
            this.repositorio = repo;
        }

        public void Salvar(ParametrosPortal parametrosPortal)
        {
            this.repositorio.Salvar(parametrosPortal);
        }
        public void Excluir(string IdParametrosPortal)
        {
            this.repositorio.Excluir(IdParametrosPortal);
        }
        public IEnumerable<ParametrosPortal> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }
        public ParametrosPortal ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }

        public string BuscarEstado()
        {
            return this.repositorio.BuscarEstado();
        }

        public string BuscarGP()
        {
            return this.repositorio.BuscarGP();
        }

        /// <summary>
        /// Returns the same repository instance this object holds, so work done through it shares
        /// that instance with this wrapper's own calls.
        /// </summary>
        public IRepositorio<ParametrosPortal> Repositorio()
        {
            return this.repositorio;
        }
    }
}
