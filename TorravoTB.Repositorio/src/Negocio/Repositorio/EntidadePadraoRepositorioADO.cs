/*
 * Reads and changes which owner name in DBDESTINO carries the default-entity flag. It also answers
 * lookups on owners, AG-named destinations and loaded exercise years. Each public query builds SQL
 * text, opens a new Contexto in a using block and gets a reader from ExecutaDr. It passes that
 * reader to a private mapper, which reads every row, closes the reader and fills only the
 * EntidadePadrao fields that query selected. Alterar runs two updates in turn: ENTIDADE_PADRAO
 * becomes '1' for the chosen owner and '0' for every other owner. Salvar just calls Alterar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using System.Data.SqlClient;

namespace Torravo.TB.Negocio.Repositorio
{
    public class EntidadePadraoRepositorioADO : IRepositorio<EntidadePadrao>
    {
        private Contexto Conexao;
        /// <summary>
        /// Expects both NM_PROPRIETARIO and ENTIDADE_PADRAO columns. A NULL ENTIDADE_PADRAO turns
        /// into an empty string, and Int32.Parse then throws FormatException, as it does for any
        /// non-numeric text.
        /// </summary>
        private List<EntidadePadrao> ListaEntidadePadrao(SqlDataReader reader)
        {
            var lista = new List<EntidadePadrao>();
            while (reader.Read())
            {
                var entidade = new EntidadePadrao
                    {
                        nmEntidadePadrao = reader["NM_PROPRIETARIO"].ToString(),
                        flEntidadePadrao = Int32.Parse(reader["ENTIDADE_PADRAO"].ToString())

                    };
                lista.Add(entidade);
            }
            // Each mapper closes the reader after its last row, so callers never close it
            // themselves and must not read it again.
            reader.Close();
            return lista;
        }

        public void Alterar(EntidadePadrao EntidadePadrao)
        {
            // Flags are written as quoted characters: '1' for the chosen owner, '0' for all
            // others.
            Char flDefault = '0';
            Char flLigado = '1';
            String q = "";

            q = string.Format(" UPDATE DBDESTINO SET ");
            q += string.Format(" ENTIDADE_PADRAO = '{0}' ", flLigado);
            // Matches by name, so every DBDESTINO row with that NM_PROPRIETARIO gets the flag. A
            // null name becomes ''.
            q += string.Format(" WHERE NM_PROPRIETARIO = '{0}' ", (EntidadePadrao.nmEntidadePadrao ?? "").Replace("'", "''"));

            // The two updates run in separate Contexto instances. If the second one fails, the
            // chosen owner already holds '1' while the other rows keep their previous flags.
            using (Conexao = new Contexto())
            {
                Conexao.Executa(q);
            }

            q = "";
            q = string.Format(" UPDATE DBDESTINO SET ");
            q += string.Format(" ENTIDADE_PADRAO = '{0}' ", flDefault);
            // Under SQL comparison rules, rows whose NM_PROPRIETARIO is NULL match neither '=' nor
            // '<>', so they keep their old flag.
            q += string.Format(" WHERE NM_PROPRIETARIO <> '{0}' ", (EntidadePadrao.nmEntidadePadrao ?? "").Replace("'", "''"));

            using (Conexao = new Contexto())
            {
                Conexao.Executa(q);
            }
        }

        public void Salvar(EntidadePadrao EntidadePadrao)
        {
            Alterar(EntidadePadrao);
        }

        public IEnumerable<EntidadePadrao> ListarTodos()
        {
            using (Conexao = new Contexto())
            {
                // DISTINCT over both columns gives one row per owner and flag pair. Sorting by
                // ENTIDADE_PADRAO first puts owners flagged 0 before the one flagged 1.
                var q = "SELECT DISTINCT NM_PROPRIETARIO, ENTIDADE_PADRAO FROM DBDESTINO ORDER BY ENTIDADE_PADRAO, NM_PROPRIETARIO ";

                var reader = Conexao.ExecutaDr(q);
                return ListaEntidadePadrao(reader);
            }
        }

        public EntidadePadrao ListarPorId(string id)
        {
            using (Conexao = new Contexto())
            {
                // Reads ENTIDADE by ID_ENTIDADE but maps through ListaEntidadePadrao, so e.* has
                // to contain NM_PROPRIETARIO and ENTIDADE_PADRAO for the read to succeed.
                var q = string.Format(@"SELECT DISTINCT e.*
                                               FROM ENTIDADE e
                                              WHERE e.ID_ENTIDADE = '{0}'", (id ?? "").Replace("'", "''"));

                var reader = Conexao.ExecutaDr(q);
                // FirstOrDefault returns null when no row matches the id.
                return ListaEntidadePadrao(reader).FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the same query and mapping as ListarTodos.
        /// </summary>
        public IEnumerable<EntidadePadrao> ListarTodosCombo()
        {
            using (Conexao = new Contexto())
            {
                var q = "SELECT DISTINCT NM_PROPRIETARIO, ENTIDADE_PADRAO FROM DBDESTINO ORDER BY ENTIDADE_PADRAO, NM_PROPRIETARIO ";

                var reader = Conexao.ExecutaDr(q);
                return ListaEntidadePadrao(reader);
            }
        }

        public IEnumerable<EntidadePadrao> ListarTodasEntidadesPadrao()
        {
            using (Conexao = new Contexto())
            {
                // Fills only nmEntidadePadrao, one item per distinct owner name, in alphabetical
                // order.
                var q = string.Format("SELECT DISTINCT NM_PROPRIETARIO FROM DBDESTINO ORDER BY NM_PROPRIETARIO ");
                var reader = Conexao.ExecutaDr(q);

                return TransformaListaEntidadesPadrao(reader);
            }
        }
        /// <summary>
        /// Counts distinct NM_DBDESTINO values containing AG anywhere. For example, names X_AG and
        /// AG2 give 2, and no match gives 0.
        /// </summary>
        public int verificaSeExisteLC()
        {
            using (Conexao = new Contexto())
            {
                var q = string.Format("SELECT DISTINCT NM_DBDESTINO FROM DBDESTINO where NM_DBDESTINO like '%AG%' ");
                var reader = Conexao.ExecutaDr(q);

                return verificaSeExisteLC(reader);
            }
        }
        /// <summary>
        /// Uses the same AG filter but fills filtroEntidade and filtroEntidadeBanco, with one item
        /// per distinct destination and owner pair.
        /// </summary>
        public IEnumerable<EntidadePadrao> ListarTodasEntidadesPadraoFlag()
        {
            using (Conexao = new Contexto())
            {
                var q = string.Format("SELECT DISTINCT NM_DBDESTINO, NM_PROPRIETARIO FROM DBDESTINO where NM_DBDESTINO like '%AG%' ORDER BY NM_PROPRIETARIO");
                var reader = Conexao.ExecutaDr(q);

                return TransformaListaEntidadesPadraoFlag(reader);
            }
        }
        /// <summary>
        /// Follows agendamento to CONFIG_TRABALHO_AGENDAMENTO to trabalho to DBDESTINO and lists
        /// EXERCICO_ANO for destination pBanco, newest first. Without DISTINCT, a year repeats once
        /// for each joined row.
        /// </summary>
        public IEnumerable<EntidadePadrao> ListarTodosAnosEntidadeCarregados(String pBanco)
        {
            using (Conexao = new Contexto())
            {

                var q = string.Format("SELECT EXERCICO_ANO FROM agendamento INNER JOIN CONFIG_TRABALHO_AGENDAMENTO ");
                q += string.Format(" ON agendamento.ID_AGENDAMENTO = CONFIG_TRABALHO_AGENDAMENTO.ID_AGENDAMENTO ");
                q += string.Format(" INNER JOIN trabalho ON CONFIG_TRABALHO_AGENDAMENTO.ID_TRABALHO = trabalho.ID_TRABALHO ");
                q += string.Format(" INNER JOIN DBDESTINO ON DBDESTINO.ID_DBDESTINO = trabalho.ID_DBDESTINO ");
                q += string.Format(" WHERE  NM_DBDESTINO = '{0}'", (pBanco ?? "").Replace("'", "''"));
                q += string.Format(" ORDER BY EXERCICO_ANO desc");
                var reader = Conexao.ExecutaDr(q);

                return TransformaListaAnosFiltroEntidades(reader);
            }
        }
        /// <summary>
        /// This overload only counts rows by reading to the end and never looks at column values.
        /// </summary>
        private int verificaSeExisteLC(SqlDataReader reader)
        {
            var quant = 0;
            while (reader.Read())
            {
                quant++;
            }
            reader.Close();
            return quant;
        }

        private List<EntidadePadrao> TransformaListaEntidadesPadrao(SqlDataReader reader)
        {
            var lista = new List<EntidadePadrao>();
            while (reader.Read())
            {
                var entidade = new EntidadePadrao
                {
                    nmEntidadePadrao = reader["NM_PROPRIETARIO"].ToString(),
                };
                lista.Add(entidade);
            }
            reader.Close();
            return lista;
        }
        private List<EntidadePadrao> TransformaListaEntidadesPadraoFlag(SqlDataReader reader)
        {
            var lista = new List<EntidadePadrao>();
            while (reader.Read())
            {
                var entidade = new EntidadePadrao
                {
                    filtroEntidade = reader["NM_PROPRIETARIO"].ToString(),
                    filtroEntidadeBanco = reader["NM_DBDESTINO"].ToString()
                };
                lista.Add(entidade);
            }
            reader.Close();
            return lista;
        }
        private List<EntidadePadrao> TransformaListaAnosFiltroEntidades(SqlDataReader reader)
        {
            var lista = new List<EntidadePadrao>();
            while (reader.Read())
            {
                var entidade = new EntidadePadrao
                {
                    filtroAnoEntidade = reader["EXERCICO_ANO"].ToString(),

                };
                lista.Add(entidade);
            }
            reader.Close();
            return lista;
        }

        #region Metodos [Sem Uso]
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
