/*
 * Saves, deletes and lists theme rows in the ARQUIVOS_TEMAS table through a Contexto, building
 * each SQL statement as text. Salvar chooses an UPDATE or an INSERT from the theme's id, and both
 * writes pass text values through Escapar before placing them inside quoted literals. The two list
 * methods share ListaDeTemas, which turns every row of a reader into a Temas object while the
 * Contexto is still in scope. BuscarEstado, ListarPorId and BuscarGP throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class TemasRepositorioADO : IRepositorio<Temas>
    {
        /// <summary>
        /// Each operation assigns a new Contexto here inside its own using block, so no connection
        /// is kept from one call to the next.
        /// </summary>
        Contexto Conexao;

        public string BuscarEstado()
        {
            throw new NotSupportedException();
        }

        public void Salvar(Temas tema)
        {
            // A positive id means the row already exists and is updated; an id of 0 or below leads
            // to an insert.
            if (tema.idTemaHidden > 0)
            {
                Alterar(tema);
                return;
            }

            Inserir(tema);
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, e.g. it's
        /// becomes it''s; null passes through, and string.Format then writes it as the empty
        /// literal ''.
        /// </summary>
        private static string Escapar(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        private void Inserir(Temas tema)
        {
            string sSQL = "";

            sSQL = "INSERT INTO ARQUIVOS_TEMAS (ID_AREA, DS_NOME_TEMA, DS_DESCRICAO_TEMA, IN_ATIVO, IN_TEMA_PADRAO, CHECK_CALAMIDADE_PUBLICA,LINK_EXTERNO) ";
            sSQL += string.Format(" VALUES (' {0}', ", tema.idAreaTema);
            sSQL += string.Format(" '{0}', ", Escapar(tema.dsNomeTema));
            sSQL += string.Format(" '{0}', ", Escapar(tema.dsDescricaoTema));
            // Booleans are stored as the text '1' or '0'.
            sSQL += string.Format(" '{0}', ", (tema.inTemaAtivo ? "1" : "0"));
            sSQL += string.Format(" '{0}', ", Escapar(tema.inTemaPadrao));
            sSQL += string.Format(" '{0}', ", (tema.inTemaCalamidadePublica ? "1" : "0"));
            sSQL += string.Format(" '{0}') ", Escapar(tema.linkExterno));

            using (Conexao = new Contexto())
            {
                try
                {
                    Conexao.Executa(sSQL);
                }
                catch (Exception ex)
                {
                    // The message goes to the console, and throw; rethrows the same exception with
                    // its stack trace, so the caller still sees the failure.
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }
        }

        private void Alterar(Temas tema)
        {
            string sSQL = "";

            sSQL = " UPDATE ARQUIVOS_TEMAS SET ";
            sSQL += string.Format(" ID_AREA = '{0}', ", tema.idAreaTema);
            sSQL += string.Format(" DS_NOME_TEMA = '{0}', ", Escapar(tema.dsNomeTema));
            sSQL += string.Format(" DS_DESCRICAO_TEMA = '{0}', ", Escapar(tema.dsDescricaoTema));
            sSQL += string.Format(" IN_ATIVO = '{0}', ", (tema.inTemaAtivo ? "1" : "0"));
            sSQL += string.Format(" CHECK_CALAMIDADE_PUBLICA = '{0}', ", (tema.inTemaCalamidadePublica ? "1" : "0"));
            sSQL += string.Format(" LINK_EXTERNO = '{0}', ", Escapar(tema.linkExterno));
            sSQL += string.Format(" IN_TEMA_PADRAO = '{0}' ", Escapar(tema.inTemaPadrao));
            // Only the row whose ID_TEMA equals idTemaHidden is changed.
            sSQL += string.Format(" WHERE ID_TEMA = '{0}'", tema.idTemaHidden);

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

        public void Excluir(string idTema)
        {
            using (Conexao = new Contexto())
            {
                // Rows whose IN_TEMA_PADRAO is 'S' are kept; deleting such an id affects no rows
                // and raises no error here.
                string sSQL = string.Format("DELETE FROM ARQUIVOS_TEMAS WHERE ID_TEMA = '{0}' AND IN_TEMA_PADRAO <> 'S' ", Escapar(idTema));
                Conexao.Executa(sSQL);
            }
        }

        public IEnumerable<Temas> ListarTodos()
        {
            using (Conexao = new Contexto())
            {
                string sSQL = "SELECT * FROM ARQUIVOS_TEMAS ORDER BY DS_NOME_TEMA ASC";
                SqlDataReader reader = Conexao.ExecutaDr(sSQL);
                // ListaDeTemas reads all rows into a List before the using block ends, so the
                // returned list does not depend on the reader afterwards.
                return ListaDeTemas(reader);
            }
        }

        public IEnumerable<Temas> ListarTodosCombo()
        {
            using (Conexao = new Contexto())
            {
                // Only themes whose IN_ATIVO is not 0 are listed, sorted by name.
                string sSQL = "SELECT * FROM ARQUIVOS_TEMAS WHERE IN_ATIVO <> 0 ORDER BY DS_NOME_TEMA ASC";
                SqlDataReader reader = Conexao.ExecutaDr(sSQL);
                return ListaDeTemas(reader);
            }
        }

        private List<Temas> ListaDeTemas(SqlDataReader reader)
        {
            List<Temas> listaTemas = new List<Temas>();

            while (reader.Read())
            {
                // ID_TEMA and ID_AREA go through int.Parse, so a null or non-numeric value throws
                // FormatException; text columns use ToString, which turns a database null into an
                // empty string.
                Temas tema = new Temas
                {
                    idTemaHidden                = int.Parse(reader["ID_TEMA"].ToString()),
                    idAreaTema                  = int.Parse(reader["ID_AREA"].ToString()),
                    dsNomeTema                  = reader["DS_NOME_TEMA"].ToString(),
                    dsDescricaoTema             = reader["DS_DESCRICAO_TEMA"].ToString(),
                    inTemaAtivo                 = Convert.ToBoolean(reader["IN_ATIVO"].ToString()),
                    inTemaPadrao                = reader["IN_TEMA_PADRAO"].ToString(),
                    inTemaCalamidadePublica     = Convert.ToBoolean(reader["CHECK_CALAMIDADE_PUBLICA"]),
                    linkExterno                 = reader["LINK_EXTERNO"].ToString()
                };
                listaTemas.Add(tema);
            }
            // The reader is closed once every row has been read.
            reader.Close();
            return listaTemas;
        }

        public Temas ListarPorId(string id)
        {
            throw new NotSupportedException();
        }

        public string BuscarGP()
        {
            throw new NotSupportedException();
        }
    }
}
