/*
 * Lists bidding processes with their situation. The query builds its own LicitacaoRepositorioADO
 * on each call and calls its process query, rather than going through the repository given to the
 * constructor.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class LicitacaoAplicacao
    {
        private Contexto Conexao;

        private readonly IRepositorio<ProcessoLicitatorio> repositorio;

        public LicitacaoAplicacao(IRepositorio<ProcessoLicitatorio> repo)
        {
            this.repositorio = repo;
        }

        /// <summary>
        /// Each call queries afresh; nothing is cached in this class between calls.
        /// </summary>
        public IEnumerable<ProcessoLicitatorio> ListaSituacaoProcessoLicitatorio()
        {
            LicitacaoRepositorioADO ent = new LicitacaoRepositorioADO();

            return ent.ListaProcessosLicitatorios();
        }
    }
}
