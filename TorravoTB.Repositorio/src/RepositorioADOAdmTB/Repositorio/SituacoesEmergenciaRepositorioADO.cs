/*
 * Maintains emergency situations in SITUACAO_EMERGENCIA and keeps their rows in
 * SITUACAO_EMERGENCIA_DETALHAMENTO in step on title, active flag and deletion. Listing skips rows
 * whose PADRAO is 1, and inserts always write PADRAO as 0. Salvar routes by Id to Inserir or
 * Alterar, and each write sends one SQL batch through a new Contexto. Failures in the writes and
 * in row mapping are written to the console and rethrown.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class SituacoesEmergenciaRepositorioADO : IRepositorio<SituacaoEmergencia>
    {
        #region Local
        private Contexto Conexao;
        private List<SituacaoEmergencia> ListaSituacoesEmergencia(SqlDataReader reader)
        {
            var lista = new List<SituacaoEmergencia>();
            try
            {
                while (reader.Read())
                {
                    SituacaoEmergencia situacaoEmergencia = new SituacaoEmergencia();

                    // ID is parsed without a fallback, so a NULL or non-numeric value throws
                    // FormatException.
                    situacaoEmergencia.Id = int.Parse(reader["ID"].ToString());
                    situacaoEmergencia.Titulo = reader["TITULO"].ToString();
                    // bool.Parse accepts only True or False text, ignoring case and surrounding
                    // spaces. ATIVO must therefore come back as a boolean value rather than as 1
                    // or 0.
                    situacaoEmergencia.Ativo = bool.Parse(reader["ATIVO"].ToString());

                    lista.Add(situacaoEmergencia);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // throw; rethrows the same exception with its original stack trace once the
                // message has been logged.
                throw;
            }
            return lista;
        }

        #endregion

        public IEnumerable<SituacaoEmergencia> ListarTodos()
        {
            using (Conexao = new Contexto())
            {
                // PADRAO <> 1 also excludes rows where PADRAO is NULL, because a comparison with
                // NULL is never true in SQL.
                string sql = "SELECT * FROM SITUACAO_EMERGENCIA WHERE PADRAO <> 1 ORDER BY TITULO ASC";

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return ListaSituacoesEmergencia(reader);
            }
        }

        public SituacaoEmergencia ListarPorId(string id)
        {
            throw new NotImplementedException();
        }

        public void Salvar(SituacaoEmergencia situacaoEmergencia)
        {
            // An Id above zero updates that situation; zero or less inserts a new one.
            if (situacaoEmergencia.Id > 0)
                Alterar(situacaoEmergencia);
            else
                Inserir(situacaoEmergencia);
        }

        private void Inserir(SituacaoEmergencia situacaoEmergencia)
        {
            string sql = " INSERT INTO SITUACAO_EMERGENCIA (TITULO, ATIVO, PADRAO) ";
            // A null title is written as '', and single quotes are doubled. Ativo becomes '1' or
            // '0' and PADRAO is always '0', so every row added here shows up in ListarTodos.
            sql += string.Format(" VALUES ('{0}', '{1}', '{2}') ", (situacaoEmergencia.Titulo ?? "").Replace("'", "''"), situacaoEmergencia.Ativo ? "1" : "0", "0");
            try
            {
                using (Conexao = new Contexto())
                {
                    Conexao.Executa(sql);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        private void Alterar(SituacaoEmergencia situacaoEmergencia)
        {
            string sql = " UPDATE SITUACAO_EMERGENCIA SET ";
            sql += string.Format(" TITULO = '{0}', ", (situacaoEmergencia.Titulo ?? "").Replace("'", "''"));
            sql += string.Format(" ATIVO = '{0}' ", situacaoEmergencia.Ativo ? "1" : "0");
            // The main row is matched on ID; no row changes when that id does not exist.
            sql += string.Format(" WHERE ID = '{0}' ", situacaoEmergencia.Id);

            // The second UPDATE joins the same batch with only whitespace between the statements,
            // which T-SQL accepts. It copies the new title and flag into every detail row of this
            // situation and changes none when the situation has no details.
            sql += " UPDATE SITUACAO_EMERGENCIA_DETALHAMENTO SET ";
            sql += string.Format(" TITULO_SITUACAO_EMERGENCIA = '{0}', ", (situacaoEmergencia.Titulo ?? "").Replace("'", "''"));
            sql += string.Format(" ATIVO = '{0}' ", situacaoEmergencia.Ativo ? "1" : "0");
            sql += string.Format(" WHERE ID_SITUACAO_EMERGENCIA = '{0}' ", situacaoEmergencia.Id);

            try
            {
                using (Conexao = new Contexto())
                {
                    Conexao.Executa(sql);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        public void Excluir(string id)
        {
            try
            {
                using (Conexao = new Contexto())
                {
                    // Both DELETE statements go out in one batch, the situation first and then its
                    // detail rows. int.Parse runs before either is built, so a non-numeric id
                    // throws FormatException.
                    string sql = string.Format(" DELETE FROM SITUACAO_EMERGENCIA WHERE ID = {0} ", int.Parse(id));
                    sql += string.Format(" DELETE FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE ID_SITUACAO_EMERGENCIA = {0} ", int.Parse(id));
                    Conexao.Executa(sql);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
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
