/*
 * Gives callers the company name by reading NmPrefeitura from the Parametros table, while filling
 * the IRepositorio<Empresa> contract. The name lookup is the one query here, and it opens and
 * closes its own Contexto for each call rather than using the Conexao field.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;

namespace Torravo.TB.Negocio.Repositorio
{
    public class EmpresaRepositorioADO : IRepositorio<Empresa>
    {
        private Contexto Conexao;

        /// <summary>
        /// Reads NmPrefeitura from Parametros through RetornaDescricao on a fresh context disposed
        /// on return.
        /// </summary>
        public string ListarNomeEmpresa()
        {
            using (var ctx = new Contexto())
            {
                // With no WHERE clause, every Parametros row is selected, so when the table holds
                // several rows the value returned depends on how RetornaDescricao picks one.
                const string q = @"SELECT NmPrefeitura FROM Parametros ";
                return ctx.RetornaDescricao(q);
            }
        }

        #region Metodos [Sem Uso]
        public IEnumerable<Empresa> ListarTodos()
        {
            throw new NotImplementedException();
        }

        public Empresa ListarPorId(string id)
        {
            throw new NotImplementedException();
        }

        public void Salvar(Empresa Entidade)
        {
            throw new NotImplementedException();
        }

        public void Excluir(string id)
        {
            throw new NotImplementedException();
        }

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        public string BuscarGP()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
