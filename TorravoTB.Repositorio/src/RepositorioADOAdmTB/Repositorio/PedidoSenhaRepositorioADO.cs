/*
 * Persists password-change requests in the PedidoAlteracaoSenha table, where each row holds a UID
 * and an expiry limit under the key ID_PEDIDO. Salvar chooses between the private Inserir and the
 * public Alterar from the request's Id. Both reads go through ListaPedidoAlteracaoSenha, which
 * maps the rows and closes the reader, and every operation opens and disposes its own Contexto.
 */
using Torravo.TB.Modelo.Contrato;
using CadastroCorporativo.Dominio;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Torravo.TB.Negocio.Conexao;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class PedidoSenhaRepositorioADO : IRepositorio<PedidoAlteracaoSenha>
    {
        #region Local
        private Contexto Conexao;
        /// <summary>
        /// Only ID_PEDIDO, DT_LIMITE_EXPIRACAO and UID are read; any other column returned by
        /// SELECT * is ignored.
        /// </summary>
        private List<PedidoAlteracaoSenha> ListaPedidoAlteracaoSenha(SqlDataReader reader)
        {
            var lista = new List<PedidoAlteracaoSenha>();
            while (reader.Read())
            {
                PedidoAlteracaoSenha pedidoAlteracaoSenha = new PedidoAlteracaoSenha();

                pedidoAlteracaoSenha.Id = int.Parse(reader["ID_PEDIDO"].ToString());
                // The expiry value is converted through its string form with underscores turned
                // into spaces, so text that joins the date and time with an underscore still
                // parses. Convert.ToDateTime then reads it using the current culture.
                pedidoAlteracaoSenha.DataLimite = Convert.ToDateTime(Convert.ToString(reader["DT_LIMITE_EXPIRACAO"]).Replace('_',' '));
                // The direct string cast requires UID to come back as text. Guid.Parse throws
                // FormatException on a malformed value.
                pedidoAlteracaoSenha.UID = Guid.Parse((string)reader["UID"]);

                lista.Add(pedidoAlteracaoSenha);
            }
            reader.Close();
            return lista;
        }
        private void Inserir(PedidoAlteracaoSenha pedido)
        {
            string sql = "";
            // ID_PEDIDO is not in the column list, so the new row's key is not set here and
            // pedido.Id stays unchanged.
            sql = " INSERT INTO PedidoAlteracaoSenha (UID, DT_LIMITE_EXPIRACAO) ";
            // Guid.ToString() gives the hyphenated 32-digit form, which is written as a quoted
            // literal.
            sql += string.Format(" VALUES ('{0}', ", pedido.UID);
            sql += string.Format(" '{0} ') ", pedido.DataLimite.ToString("yyyy/MM/dd HH:mm:ss"));
            using (Conexao = new Contexto())
            {
                Conexao.Executa(sql);
            }
        }
        #endregion
        public void Alterar(PedidoAlteracaoSenha pedido)
        {
            string sql = "";
            sql += string.Format(" UPDATE PedidoAlteracaoSenha SET UID = '{0}', ", pedido.UID);
            sql += string.Format(" DT_LIMITE_EXPIRACAO = '{0}' ", pedido.DataLimite.ToString("yyyy/MM/dd HH:mm:ss"));
            // Only the row whose ID_PEDIDO equals pedido.Id is changed; no row changes when that
            // id does not exist.
            sql += string.Format(" WHERE ID_PEDIDO = {0} ", pedido.Id);

            using (Conexao = new Contexto())
            {
                Conexao.Executa(sql);
            }
        }

        public void Salvar(PedidoAlteracaoSenha pedido)
        {
            // An Id above zero updates that row; zero or less inserts a new one.
            if (pedido.Id > 0)
                Alterar(pedido);
            else
                Inserir(pedido);
        }

        public void Excluir(string IdPedido)
        {
            using (Conexao = new Contexto())
            {
                // int.Parse rejects a non-numeric id with FormatException before any statement
                // runs.
                string sql = string.Format("DELETE FROM PedidoAlteracaoSenha WHERE ID_PEDIDO = {0} ", int.Parse(IdPedido));

                Conexao.Executa(sql);
            }
        }

        public IEnumerable<PedidoAlteracaoSenha> ListarTodos()
        {
            using (Conexao = new Contexto())
            {
                string sql = "SELECT * FROM PedidoAlteracaoSenha";
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return ListaPedidoAlteracaoSenha(reader);
            }
        }

        public PedidoAlteracaoSenha ListarPorId(string id)
        {
            using (Conexao = new Contexto())
            {
                string sql = string.Format("SELECT * FROM PedidoAlteracaoSenha WHERE ID_PEDIDO = {0}", int.Parse(id));
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                // FirstOrDefault returns null when no request has that id.
                return ListaPedidoAlteracaoSenha(reader).FirstOrDefault();
            }
        }

        public IEnumerable<PedidoAlteracaoSenha> ListarTodosCombo()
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
    }
}
