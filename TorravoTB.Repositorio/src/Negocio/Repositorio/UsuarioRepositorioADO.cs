/*
 * Reads login data for Usuario objects from INFORMACOES_RESPONSAVEL_PORTAL, the table
 * ResponsavelRepositorioADO writes, taking the id, DS_USUARIO and DS_SENHA of each row. Both
 * queries run on a local Contexto and pass their reader to ListaUsuario, which builds the list and
 * closes the reader.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Torravo.TB.Negocio.Repositorio
{
    public class UsuarioRepositorioADO : IRepositorio<Usuario>
    {

        #region Atributos

        Contexto Conexao;

        #endregion

        #region Metodos [Privados]

        /// <summary>
        /// Returns every row of the table, including ids 9998 and 9999, because the query has no
        /// WHERE clause and neither pUsuario nor pSenha appears in it.
        /// </summary>
        public List<Usuario> ValidarCredenciais(string pUsuario, string pSenha)
        {
            using (Contexto contexto = new Contexto())
            {
                string sql = "SELECT * FROM INFORMACOES_RESPONSAVEL_PORTAL ";
                SqlDataReader dr = contexto.ExecutaDr(sql);

                return ListaUsuario(dr);
            }
        }

        /// <summary>
        /// Values are not trimmed, unlike in ResponsavelRepositorioADO, so trailing spaces stored
        /// in DS_USUARIO or DS_SENHA stay in place. An empty id makes int.Parse throw
        /// FormatException.
        /// </summary>
        List<Usuario> ListaUsuario(SqlDataReader reader)
        {

            List<Usuario> lUsuario = new List<Usuario>();

            while (reader.Read())
            {
                Usuario u = new Usuario
                {
                    IdUsuario = int.Parse(reader["ID_INFORMACOES_RESPONSAVEL_PORTAL"].ToString()),
                    usuario = reader["DS_USUARIO"].ToString(),
                    senha = reader["DS_SENHA"].ToString()
                };
                lUsuario.Add(u);
            }
            reader.Close();

            return lUsuario;
        }

        #endregion

        #region Metodos [Publicos]

        public void Salvar(Usuario Entidade)
        {
            throw new NotImplementedException();
        }

        public void Excluir(string id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Usuario> ListarTodos()
        {

            using (Contexto contexto = new Contexto())
            {

                // Selects only the three columns ListaUsuario reads, so a newly mapped field needs
                // its column added here as well.
                string sql = "SELECT ID_INFORMACOES_RESPONSAVEL_PORTAL,DS_USUARIO,DS_SENHA FROM INFORMACOES_RESPONSAVEL_PORTAL ";

                SqlDataReader dr = contexto.ExecutaDr(sql);

                return ListaUsuario(dr);
            }

        }

        public Usuario ListarPorId(string id)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Metodos [Sem Uso]
        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Usuario> ListarTodosCombo()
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
