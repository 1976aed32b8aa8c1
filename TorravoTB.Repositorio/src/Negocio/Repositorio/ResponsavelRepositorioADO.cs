/*
 * Stores and reads the portal's contact and e-mail settings in the INFORMACOES_RESPONSAVEL_PORTAL
 * table through a Contexto connection, turning each row into a Responsavel. Salvar counts the
 * table's rows to decide between inserting a new row and updating the existing ones. Writes build
 * their SQL by joining strings, with Escapar doubling quotes, while ListarPorId passes its id as a
 * SqlParameter. All reads go through ListaResponsavelPortal, which reads the whole reader into a
 * list and closes it. Each database call opens its own Contexto inside a using block and stores it
 * in the shared Conexao field.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System.Data.SqlClient;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Torravo.TB.Negocio.Repositorio
{
    public class ResponsavelRepositorioADO : IRepositorio<Responsavel>
    {

        #region Atributos

        /// <summary>
        /// Holds the Contexto of the call in progress. Each method that touches the database
        /// assigns a new one here and disposes it at the end of its using block, so after a call
        /// the field refers to a disposed instance.
        /// </summary>
        Contexto Conexao;

        #endregion

        #region Metodos [Privados]

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example,
        /// d'Água becomes d''Água. A null value stays null, and string.Format writes it as an empty
        /// string, which gives ''.
        /// </summary>
        private static string Escapar(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Reads every remaining row into Responsavel objects and then closes the reader, so it
        /// needs a fresh, open reader for each call. A null column arrives as DBNull, whose
        /// ToString is empty, so text fields become "". The id and the SSL flag are different:
        /// int.Parse and Convert.ToBoolean throw FormatException on an empty string.
        /// </summary>
        private List<Responsavel> ListaResponsavelPortal(SqlDataReader reader)
        {

            List<Responsavel> lResponsavel = new List<Responsavel>();

            while (reader.Read())
            {
                // Text fields are trimmed, but CEP, phone, fax, mobile, port and warning-days
                // values are kept exactly as stored. Convert.ToBoolean accepts
                // B_USARCONEXAOSEGURASSL only when it reads True or False, in any letter case.
                Responsavel o = new Responsavel
                {
                    idInformacoesResponsavelPortal = int.Parse(reader["ID_INFORMACOES_RESPONSAVEL_PORTAL"].ToString()),
                    dsLogradouro = reader["DS_LOGRADOURO"].ToString().Trim(),
                    dsComplemento = reader["DS_COMPLEMENTO"].ToString().Trim(),
                    dsBairro = reader["DS_BAIRRO"].ToString().Trim(),
                    dsCEP = reader["DS_CEP"].ToString(),
                    nrTelefone = reader["NR_TELEFONE"].ToString(),
                    nrFax = reader["NR_FAX"].ToString(),
                    nrCelular = reader["NR_CELULAR"].ToString(),
                    dsEmailPrincipal = reader["DS_EMAIL_PRINCIPAL"].ToString().Trim(),
                    dsHorarioAtendimento = reader["DS_HORARIO_ATENDIMENTO"].ToString().Trim(),
                    dsContatoEletronico = reader["DS_CONTATO_ELETRONICO"].ToString().Trim(),
                    dsNomeResponsavel = reader["DS_NOME_RESPONSAVEL"].ToString().Trim(),
                    dsUsuario = reader["DS_USUARIO"].ToString().Trim(),
                    dsSenha = reader["DS_SENHA"].ToString().Trim(),
                    dsEmail = reader["DS_EMAIL"].ToString().Trim(),
                    dsSenhaEmail = reader["DS_SENHAEMAIL"].ToString().Trim(),
                    dsSMTP = reader["DS_SMTP"].ToString().Trim(),
                    nrPorta = reader["NR_PORTA"].ToString(),
                    bUsarConexaoSegSSL = Convert.ToBoolean(reader["B_USARCONEXAOSEGURASSL"].ToString()),
                    dsEmailDestinatario = reader["DS_EMAIL_DESTINATARIO"].ToString().Trim(),
                    nrDiasAvisoEmail = reader["NR_DIASAVISOEMAIL"].ToString(),

                };
                lResponsavel.Add(o);
            }
            reader.Close();

            return lResponsavel;
        }

        /// <summary>
        /// Counts every row of INFORMACOES_RESPONSAVEL_PORTAL through Contexto.RetornaQuantidade.
        /// Ids 9998 and 9999 are included because the query has no filter, and Salvar compares this
        /// count with 2.
        /// </summary>
        private int validaRegistrosBanco ()
        {

            int qtde = 0;

            string sql = "SELECT * FROM INFORMACOES_RESPONSAVEL_PORTAL";

            using (Conexao = new Contexto())
            {
                qtde = Conexao.RetornaQuantidade(sql);
            }

            return qtde;

        }

        /// <summary>
        /// Builds one INSERT whose VALUES follow the order of the column list, which is not the
        /// order ListaResponsavelPortal reads in. A new column must go at the same position in both
        /// lists. Text fields are trimmed and null or empty ones become '', while CEP, phone
        /// numbers, port and warning days are only escaped.
        /// </summary>
        private void Inserir(Responsavel Responsavel)
        {

            string sql = "";

            sql = "INSERT INTO INFORMACOES_RESPONSAVEL_PORTAL (DS_LOGRADOURO, DS_BAIRRO, DS_COMPLEMENTO, DS_CEP, DS_HORARIO_ATENDIMENTO, NR_TELEFONE, ";
            sql += " NR_FAX, NR_CELULAR, DS_NOME_RESPONSAVEL, DS_USUARIO, DS_SENHA, DS_EMAIL, DS_SENHAEMAIL, DS_SMTP, NR_PORTA, B_USARCONEXAOSEGURASSL, ";
            sql += " DS_EMAIL_PRINCIPAL, DS_CONTATO_ELETRONICO, DS_EMAIL_DESTINATARIO, NR_DIASAVISOEMAIL) VALUES (";
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsLogradouro) ? Responsavel.dsLogradouro.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsBairro) ? Responsavel.dsBairro.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsComplemento) ? Responsavel.dsComplemento.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(Responsavel.dsCEP));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsHorarioAtendimento) ? Responsavel.dsHorarioAtendimento.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(Responsavel.nrTelefone));
            sql += string.Format(" '{0}', ", Escapar(Responsavel.nrFax));
            sql += string.Format(" '{0}', ", Escapar(Responsavel.nrCelular));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsNomeResponsavel) ? Responsavel.dsNomeResponsavel.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsUsuario) ? Responsavel.dsUsuario.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSenha) ? Responsavel.dsSenha.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmail) ? Responsavel.dsEmail.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSenhaEmail) ? Responsavel.dsSenhaEmail.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSMTP) ? Responsavel.dsSMTP.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(Responsavel.nrPorta));
            // The bool is not escaped. string.Format writes it as True or False, so the column
            // receives 'True' or 'False'.
            sql += string.Format(" '{0}', ", Responsavel.bUsarConexaoSegSSL);
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmailPrincipal) ? Responsavel.dsEmailPrincipal.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsContatoEletronico) ? Responsavel.dsContatoEletronico.Trim() : ""));
            sql += string.Format(" '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmailDestinatario) ? Responsavel.dsEmailDestinatario.Trim() : ""));
            sql += string.Format(" '{0}' ", Escapar(Responsavel.nrDiasAvisoEmail));
            sql += string.Format(" ) ");

            // ListarTodos opens its own Contexto and assigns it to Conexao. This using block still
            // disposes the instance it created here because it keeps its own reference, and the
            // list ListarTodos returns is discarded.
            using (Conexao = new Contexto())
            {
                Conexao.Executa(sql);
                ListarTodos();
            }

        }

        /// <summary>
        /// Writes the same values to every row except ids 9998 and 9999, because the WHERE clause
        /// names no single id. For example, with rows 1, 2 and 9999 present, rows 1 and 2 both end
        /// up with identical values.
        /// </summary>
        private void Alterar(Responsavel Responsavel)
        {
            string sql = "";

            sql += string.Format(" UPDATE INFORMACOES_RESPONSAVEL_PORTAL SET ");
            sql += string.Format(" DS_LOGRADOURO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsLogradouro) ? Responsavel.dsLogradouro.Trim() : ""));
            sql += string.Format(" DS_BAIRRO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsBairro) ? Responsavel.dsBairro.Trim() : ""));
            sql += string.Format(" DS_COMPLEMENTO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsComplemento) ? Responsavel.dsComplemento.Trim() : ""));
            sql += string.Format(" DS_CEP = '{0}', ", Escapar(Responsavel.dsCEP));
            sql += string.Format(" DS_HORARIO_ATENDIMENTO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsHorarioAtendimento) ? Responsavel.dsHorarioAtendimento.Trim() : ""));
            sql += string.Format(" NR_TELEFONE = '{0}', ", Escapar(Responsavel.nrTelefone));
            sql += string.Format(" NR_FAX = '{0}', ", Escapar(Responsavel.nrFax));
            sql += string.Format(" NR_CELULAR = '{0}', ", Escapar(Responsavel.nrCelular));
            sql += string.Format(" DS_NOME_RESPONSAVEL = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsNomeResponsavel) ? Responsavel.dsNomeResponsavel.Trim() : ""));
            sql += string.Format(" DS_USUARIO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsUsuario) ? Responsavel.dsUsuario.Trim() : ""));
            sql += string.Format(" DS_SENHA = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSenha) ? Responsavel.dsSenha.Trim() : ""));
            sql += string.Format(" DS_EMAIL = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmail) ? Responsavel.dsEmail.Trim() : ""));
            sql += string.Format(" DS_SENHAEMAIL = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSenhaEmail) ? Responsavel.dsSenhaEmail.Trim() : ""));
            sql += string.Format(" DS_SMTP = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsSMTP) ? Responsavel.dsSMTP.Trim() : ""));
            sql += string.Format(" NR_PORTA = '{0}', ", Escapar(Responsavel.nrPorta));
            // Written unescaped as True or False, the same as in Inserir.
            sql += string.Format(" B_USARCONEXAOSEGURASSL = '{0}', ", Responsavel.bUsarConexaoSegSSL);
            sql += string.Format(" DS_EMAIL_PRINCIPAL = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmailPrincipal) ? Responsavel.dsEmailPrincipal.Trim() : ""));
            sql += string.Format(" DS_CONTATO_ELETRONICO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsContatoEletronico) ? Responsavel.dsContatoEletronico.Trim() : ""));
            sql += string.Format(" DS_EMAIL_DESTINATARIO = '{0}', ", Escapar(!string.IsNullOrEmpty(Responsavel.dsEmailDestinatario) ? Responsavel.dsEmailDestinatario.Trim() : ""));
            sql += string.Format(" NR_DIASAVISOEMAIL = '{0}' ", Escapar(Responsavel.nrDiasAvisoEmail));
            sql += string.Format(" WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN(9998, 9999)");

            using (Conexao = new Contexto())
            {
                Conexao.Executa(sql);
            }

        }

        #endregion

        #region Metodos [Publicos]

        /// <summary>
        /// Updates when the table holds more than two rows and inserts otherwise. For example, with
        /// only rows 9998 and 9999 the count is 2, so a new row is inserted; after that the count
        /// is 3 and every later call updates.
        /// </summary>
        public void Salvar(Responsavel responsavel)
        {
            if(validaRegistrosBanco() > 2)
            Alterar(responsavel);
            else
            Inserir(responsavel);
        }

        /// <summary>
        /// The id is escaped and written as a quoted literal, so 12 gives WHERE
        /// ID_INFORMACOES_RESPONSAVEL_PORTAL = '12'. When no row matches, nothing is removed.
        /// </summary>
        public void Excluir(string IdResponsavel)
        {

            using (Conexao = new Contexto())
            {

                string sql = string.Format("DELETE FROM INFORMACOES_RESPONSAVEL_PORTAL WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL = '{0}' ", Escapar(IdResponsavel));

                Conexao.Executa(sql);
            }
        }

        /// <summary>
        /// Returns all rows other than ids 9998 and 9999. The value returned from inside the using
        /// block is a fully built List, read before the Contexto is disposed.
        /// </summary>
        public IEnumerable<Responsavel> ListarTodos()
        {

            using (Conexao = new Contexto())
            {
                string sql = "SELECT * FROM INFORMACOES_RESPONSAVEL_PORTAL WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN(9998, 9999)";

                SqlDataReader dr = Conexao.ExecutaDr(sql);

                return ListaResponsavelPortal(dr);
            }

        }

        /// <summary>
        /// The id goes through a SqlParameter, so no escaping is applied. Ids 9998 and 9999 are not
        /// excluded here, and FirstOrDefault gives null when no row matches.
        /// </summary>
        public Responsavel ListarPorId(string id)
        {

            using (Conexao = new Contexto())
            {

                string sql = "SELECT * FROM INFORMACOES_RESPONSAVEL_PORTAL WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL = @id";
                SqlDataReader dr = Conexao.ExecutaDr(sql, new SqlParameter("@id", id));

                return ListaResponsavelPortal(dr).FirstOrDefault();
            }

        }

        #endregion

        #region Metodos [Sem Uso]

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Responsavel> ListarTodosCombo()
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
