/*
 * Reads and writes terms-of-use acceptance rows in TERMOS_USO, keyed by USUARIO_ID, through a
 * Contexto. Salvar first calls ListarPorId to learn whether the user already has a row, then
 * inserts or updates, each step opening its own Contexto. Both read methods hand their reader to
 * Listar, which builds a TermosUso from every row. Excluir, BuscarEstado and BuscarGP throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class TermosUsoRepositorioADO : IRepositorio<TermosUso>
    {
        /// <summary>
        /// Used only by the two write methods; the read methods open a local Contexto instead.
        /// </summary>
        Contexto Conexao;

        public IEnumerable<TermosUso> ListarTodos()
        {
            using (Contexto contexto = new Contexto())
            {
                // There is no ORDER BY, so rows come back in whatever order the database returns
                // them.
                string sSQL = "SELECT * FROM TERMOS_USO ";
                SqlDataReader reader = contexto.ExecutaDr(sSQL);
                return Listar(reader);
            }
        }

        private List<TermosUso> Listar(SqlDataReader reader)
        {
            List<TermosUso> listaTermosUso = new List<TermosUso>();

            while (reader.Read())
            {
                // Dates are kept as the text form of the column values; the three integer columns
                // go through int.Parse, which throws FormatException on a null or non-numeric
                // value.
                TermosUso termosUso = new TermosUso
                {
                    UsuarioID = int.Parse(reader["USUARIO_ID"].ToString()),
                    DataAceiteTermosUso = reader["DT_ACEITE"].ToString(),
                    DataValidadeTermosUso = reader["DT_VALIDADE"].ToString(),
                    AceiteTermoUso = int.Parse(reader["ACEITE_TERMO_USO"].ToString()),
                    VersaoTermosUso = int.Parse(reader["VERSAO_TERMO_USO"].ToString())
                };
                listaTermosUso.Add(termosUso);
            }
            reader.Close();
            return listaTermosUso;
        }

        public void Salvar(TermosUso termosUso)
        {
            // The lookup and the write that follows run in two separate Contexto scopes.
            TermosUso existente = ListarPorId(termosUso.UsuarioID.ToString());

            if (existente == null)
            {
                Inserir(termosUso);
                return;
            }

            Alterar(termosUso);
        }

        /// <summary>
        /// Doubles single quotes so text stays inside its quoted literal; null passes through
        /// unchanged.
        /// </summary>
        private static string Escapar(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        private void Alterar(TermosUso termosUso)
        {
            string sSQL = "";

            // The acceptance date is embedded as escaped text, the user id and acceptance flag as
            // unquoted numbers, while the validity date and version are sent as SqlParameter
            // values.
            sSQL = "UPDATE [dbo].[TERMOS_USO] SET [DT_ACEITE] = '" + Escapar(termosUso.DataAceiteTermosUso) + "',[ACEITE_TERMO_USO] = " + termosUso.AceiteTermoUso.ToString() + ",[DT_VALIDADE] = @validade,[VERSAO_TERMO_USO] = @versao WHERE USUARIO_ID = " + termosUso.UsuarioID.ToString();
            using (Conexao = new Contexto())
            {
                try
                {
                    // A null validity date is sent as an empty string.
                    Conexao.Executa(sSQL, new SqlParameter("@validade", termosUso.DataValidadeTermosUso ?? ""), new SqlParameter("@versao", termosUso.VersaoTermosUso));
                }
                catch (Exception ex)
                {
                    // Logs the message, then rethrows the same exception to the caller.
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }
        }

        private void Inserir(TermosUso termosUso)
        {
            string sSQL = "";

            sSQL = "INSERT INTO dbo.TERMOS_USO (USUARIO_ID,DT_ACEITE,DT_VALIDADE,ACEITE_TERMO_USO,VERSAO_TERMO_USO) ";
            sSQL += string.Format(" VALUES ({0}, ", termosUso.UsuarioID);
            sSQL += string.Format(" '{0}', ", Escapar(termosUso.DataAceiteTermosUso));
            sSQL += string.Format(" '{0}', ", Escapar(termosUso.DataValidadeTermosUso));
            // Numbers are written without quotes; a null date would already have been formatted by
            // string.Format as the empty literal ''.
            sSQL += string.Format(" {0}, ", termosUso.AceiteTermoUso);
            sSQL += string.Format(" {0} )", termosUso.VersaoTermosUso);

            using (Conexao = new Contexto())
            {
                try
                {
                    Conexao.Executa(sSQL);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }
        }

        public void Excluir(string id)
        {
            throw new NotSupportedException();
        }

        public TermosUso ListarPorId(string id)
        {
            using (Contexto contexto = new Contexto())
            {
                string sSQL = "SELECT * FROM TERMOS_USO where USUARIO_ID = ";
                // The id is compared as a quoted, escaped literal.
                sSQL += string.Format(" '{0}' ", Escapar(id));
                SqlDataReader reader = contexto.ExecutaDr(sSQL);
                List<TermosUso> lista = Listar(reader);

                // No matching row yields null, which Salvar takes as the signal to insert; with
                // several matches only the first is returned.
                if (lista.Count < 1)
                    return null;

                return lista[0];
            }
        }

        public string BuscarEstado()
        {
            throw new NotSupportedException();
        }

        public string BuscarGP()
        {
            throw new NotSupportedException();
        }
    }
}
