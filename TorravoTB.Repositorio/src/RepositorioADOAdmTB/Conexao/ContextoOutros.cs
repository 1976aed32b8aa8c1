/*
 * Opens a SQL Server connection to a database chosen by the caller and runs raw query text on it.
 * The constructor gets the TorravoConnection string through SecurityHelper and puts the requested
 * name wherever MASTER_DW appears. It then opens the connection at once, so each query method
 * relies on it staying open until Dispose. SecurityHelper parses the configured string and, when
 * the password is all digits, rebuilds it from those digits and the user ID.
 */
using Torravo.TB.Negocio.Conexao;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Torravo.TB.RepositorioADOAdmTB.Conexao
{
    public class ContextoOutros : System.IDisposable
    {
        private SqlConnection conexaoOutros;

        /// <summary>
        /// A failure to open throws here, so no instance exists with an unopened connection.
        /// Replace changes every MASTER_DW occurrence in the whole string.
        /// </summary>
        public ContextoOutros(string BaseDados)
        {
            string s = SecurityHelper.BuildConnectionStringFromWebConfig("TorravoConnection");
            s = s.Replace("MASTER_DW", BaseDados);
            conexaoOutros = new SqlConnection(s);
            conexaoOutros.Open();
        }

        public void Executa(string strQuery)
        {
            SqlCommand cmd = new SqlCommand();

            cmd.CommandText = strQuery;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Connection = conexaoOutros;

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The caller owns the returned reader and must close it before another command runs on
        /// this connection, unless the string enables multiple active result sets. The timeout is
        /// 360 seconds.
        /// </summary>
        public SqlDataReader ExecutaDr(string strQuery)
        {
            SqlCommand cmd = new SqlCommand(strQuery, conexaoOutros);
            cmd.CommandTimeout = 360;

            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Counts rows of the first result set only.
        /// </summary>
        public int RetornaQuantidade(string strQuery)
        {
            DataSet ds = new DataSet();

            SqlCommand cmd = new SqlCommand(strQuery, conexaoOutros);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(ds);

            return ds.Tables[0].Rows.Count;
        }

        /// <summary>
        /// An empty result makes Rows[0] throw IndexOutOfRangeException.
        /// </summary>
        public string RetornaDescricao(string strQuery)
        {
            DataSet ds = new DataSet();

            SqlCommand cmd = new SqlCommand(strQuery, conexaoOutros);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(ds);

            return ds.Tables[0].Rows[0][0].ToString();
        }

        public void Dispose()
        {
            if (conexaoOutros.State == System.Data.ConnectionState.Open)
                conexaoOutros.Close();
        }
    }
    /// <summary>
    /// Classe para descriptografar as informações de acesso ao banco de dados.
    /// </summary>
    class SecurityHelper
    {
        /// <summary>
        /// Método para descriptografar as informações do banco de dados contidas no arquivo WEB.config.
        /// </summary>
        static public string BuildConnectionStringFromWebConfig(string connectionStringName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings[connectionStringName].ToString());

            if (IsNumeric(builder.Password))
            {
                // Descriptografa o password se o valor desse campo for numerico.
                builder.Password = Decrypt(builder.Password, builder.UserID);
            }

            return builder.ToString();
        }

        /// <summary>
        /// XORs every key character into one number, then XORs each three-digit group of content
        /// with it and appends that character. For key "AB" (65 ^ 66 = 3), group "075" gives 75 ^ 3
        /// = 72, which is 'H'. A length not divisible by three makes Substring throw.
        /// </summary>
        static private string Decrypt(string content, string key)
        {
            int valueKey = 0;
            for (int i = 0; i < key.Length; i++)
            {
                valueKey = valueKey ^ key[i];
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < content.Length; i = i + 3)
            {
                sb.Append(char.ConvertFromUtf32(valueKey ^ Convert.ToInt32(content.Substring(i, 3))));
            }

            return sb.ToString();
        }

        static private bool IsNumeric(string data)
        {
            bool retorno = true;
            char[] chars = data.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if (!char.IsDigit(chars[i]))
                {
                    retorno = false;
                    break;
                }
            }

            return retorno;
        }
    }
}
