/*
 * Holds one SQL Server connection, opened in the constructor and closed on disposal, and runs text
 * queries over it. It can execute parameterized commands, return readers, or fill a DataSet to
 * return a row count, the first table or the first cell. Every method shares this connection.
 */
using System.Data;
using System.Data.SqlClient;
using Torravo.TB.RepositorioADOAdmTB.Conexao;

namespace Torravo.TB.Negocio.Conexao
{
    public class Contexto : System.IDisposable
    {
        private readonly SqlConnection conexao;
        public Contexto()
        {
            conexao = new SqlConnection(SecurityHelper.BuildConnectionStringFromWebConfig("TorravoConnection"));
            // Opened once here, so every method assumes an open connection.
            conexao.Open();
        }

        public void Executa(string strQuery, params SqlParameter[] parametros)
        {
            var cmd = new SqlCommand
            {
                CommandText = strQuery,
                CommandType = CommandType.Text,
                Connection = conexao
            };
            cmd.Parameters.AddRange(parametros);
            cmd.ExecuteNonQuery();
        }

        public SqlDataReader ExecutaDr(string strQuery, params SqlParameter[] parametros)
        {
            var cmd = new SqlCommand(strQuery, conexao);
            cmd.Parameters.AddRange(parametros);
            // The returned reader relies on the shared connection staying open until Dispose.
            return cmd.ExecuteReader();
        }

        public int RetornaQuantidade(string strQuery)
        {
            DataSet ds = new DataSet();
            var sda = new SqlDataAdapter(new SqlCommand(strQuery, conexao));
            sda.Fill(ds);
            // All rows are loaded just to count them; three rows returned gives 3.
            return ds.Tables[0].Rows.Count;
        }

        public DataTable RetornaTodosRegistros(string strQuery)
        {
            DataSet ds = new DataSet();
            var sda = new SqlDataAdapter(new SqlCommand(strQuery, conexao));
            sda.Fill(ds);
            return ds.Tables[0];
        }
        public string RetornaDescricao(string strQuery)
        {
            DataSet ds = new DataSet();
            var sda = new SqlDataAdapter(new SqlCommand(strQuery, conexao));
            sda.Fill(ds);
            var strObservacao = string.Empty;
            // An empty result yields an empty string instead of an index exception.
            if (ds.Tables[0].Rows.Count != 0)
            {
                strObservacao = ds.Tables[0].Rows[0][0].ToString();
            }
            return strObservacao;
        }


        public void Dispose()
        {
            // The state check makes a second Dispose call harmless.
            if (conexao.State == ConnectionState.Open)
            {
                conexao.Close();
            }
        }
    }
}
