/*
 * Supplies a fixed set of seven bid-process status labels as ProcessoLicitatorio objects, built in
 * memory without any database call. Only filtroSituacaoProcesso is set on each object.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class LicitacaoRepositorioADO : IRepositorio<ProcessoLicitatorio>
    {
        #region Local
        private Contexto Conexao;

        /// <summary>
        /// A new list is built on every call, so a caller can change or reorder it without
        /// affecting later callers. The labels come back in the order they are added, from
        /// Aguardando abertura to Revogada.
        /// </summary>
        public List<ProcessoLicitatorio> ListaProcessosLicitatorios()
        {
            var lista = new List<ProcessoLicitatorio>();

            // A new instance is created before each Add. Reusing one object would put the same
            // reference in the list seven times, all showing the last label set.
            var processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Aguardando abertura";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Aberta";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Anulada";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Concluída";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Deserta";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Frustrada";
            lista.Add(processoLicitatorio);

            processoLicitatorio = new ProcessoLicitatorio();
            processoLicitatorio.filtroSituacaoProcesso = "Revogada";
            lista.Add(processoLicitatorio);

            return lista;
        }
        #endregion

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        public string BuscarGP()
        {
            throw new NotImplementedException();
        }

        public void Excluir(string id)
        {
            throw new NotImplementedException();
        }

        public ProcessoLicitatorio ListarPorId(string id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ProcessoLicitatorio> ListarTodos()
        {
            throw new NotImplementedException();
        }

        public void Salvar(ProcessoLicitatorio Entidade)
        {
            throw new NotImplementedException();
        }
    }
}
