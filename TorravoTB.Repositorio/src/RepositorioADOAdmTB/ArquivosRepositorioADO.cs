/*
 * Stores and reads file records in ARQUIVOS_GERAIS by building SQL text from an Arquivos object
 * and handing it to a new Contexto on each call. Salvar picks an UPDATE or an INSERT from
 * idArquivo. Both writes double single quotes in text and send bare null for empty nullable
 * values, and the insert also stamps DT_INCLUSAOARQUIVO. The read methods run a SELECT, and
 * ListaArquivos turns each row into an Arquivos, filling AnoVigencia from the start date when
 * needed.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Torravo.TB.Negocio.Conexao;

namespace Torravo.TB.RepositorioADOAdmTB
{
    public class ArquivosRepositorioADO : IRepositorio<Arquivos>
    {
        /// <summary>
        /// Reassigned by the using block of each database method, so after that method returns it
        /// points to a disposed Contexto; nothing reads it outside those blocks.
        /// </summary>
        private Contexto Conexao; 

        public string ListarArquivos()
        {
            throw new NotImplementedException();
        }

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An idArquivo above zero is treated as an existing row and updated by that key. Zero or a
        /// negative id inserts a new row, and the new key is not written back into the record.
        /// </summary>
        public void Salvar(Arquivos arquivo)
        {
            if (arquivo.idArquivo > 0)
                Alterar(arquivo);
            else
                Inserir(arquivo);
        }

        /// <summary>
        /// The value list must stay in the same order as the thirteen-column list above it, so a
        /// new column has to be added to both at the same position. Every value is sent as quoted
        /// text, including numbers and RelEspecifico, which formats as True or False.
        /// </summary>
        private void Inserir(Arquivos arquivos)
        {
            string sql = "";
            sql = string.Format(" INSERT INTO ARQUIVOS_GERAIS ");
            sql += string.Format("( ID_AREA, IN_RELATORIO_ESPECIFICO, ID_TEMA,DT_VIGENCIA, DS_NOME_REDUZIDO, ID_UNIDADEGESTORA, ID_ENTIDADE, ");
            sql += string.Format(" ID_RELATORIOS_ESPECIFICOS, DT_VIGENCIA_INICIO, DT_VIGENCIA_FIM, DS_DESCRICAO, DT_INCLUSAOARQUIVO, IMG_ARQUIVO ) ");
            sql += string.Format(" VALUES (");
            sql += string.Format(" '{0}', ", arquivos.idArea);
            sql += string.Format(" '{0}', ", arquivos.RelEspecifico);
            sql += string.Format(" '{0}', ", arquivos.idTema);
            // DT_VIGENCIA receives AnoVigencia, the year number, not a date.
            sql += string.Format(" '{0}', ", arquivos.AnoVigencia);
            // A null or empty name becomes ''. Otherwise the value is trimmed and each single
            // quote is doubled, so d'agua is written as 'd''agua' and the literal stays closed.
            sql += string.Format(" '{0}', ", string.IsNullOrEmpty(arquivos.dsNomeResumido)? "" : arquivos.dsNomeResumido.Trim().Replace("'", "''"));
            // A missing unit is written as an unquoted null, so the column gets NULL rather than
            // an empty string.
            if (arquivos.idUnidadeGestora.HasValue)
            {
                sql += string.Format(" '{0}', ", arquivos.idUnidadeGestora);
            }
            else
                sql += " null, ";
            sql += string.Format(" '{0}', ", arquivos.idEntidade);
            sql += string.Format(" '{0}', ", arquivos.idRelatorioEspecifico);
            if (arquivos.dtVigenciaInicial.HasValue)
            {
                // Dates use the custom pattern yyyy/MM/dd HH:mm:ss, with a 24-hour time and no
                // fractional seconds.
                sql += string.Format(" '{0}', ", arquivos.dtVigenciaInicial.Value.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
                sql += " null, ";
            if (arquivos.dtVigenciaFinal.HasValue)
            {
                sql += string.Format(" '{0}', ", arquivos.dtVigenciaFinal.Value.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
                sql += " null, ";
            sql += string.Format(" '{0}', ", string.IsNullOrEmpty(arquivos.dsDescricao)? "" : arquivos.dsDescricao.Trim().Replace("'", "''"));
            // The inclusion timestamp comes from the local clock of the running process at the
            // moment of the call, not from the record.
            sql += string.Format(" '{0}', ", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            // The last value has no trailing comma, which closes the list before the closing
            // parenthesis.
            sql += string.Format(" '{0}' ", string.IsNullOrEmpty(arquivos.ArquivoUpload)? "" : arquivos.ArquivoUpload.Trim().Replace("'", "''"));
            sql += string.Format(" ) ");

            using (Conexao = new Contexto())
            {
                Conexao.Executa(sql);                
            }
        }

        /// <summary>
        /// Public, so it can be called directly as well as through Salvar. It rewrites every column
        /// except DT_INCLUSAOARQUIVO for the row whose ID_ARQUIVOS_GERAIS equals idArquivo, and
        /// changes no row when that id does not exist.
        /// </summary>
        public void Alterar(Arquivos arquivo)
        {
            string sql = "";
            sql = string.Format(" UPDATE ARQUIVOS_GERAIS SET ");
            sql += string.Format(" ID_AREA = '{0}', ", arquivo.idArea);
            sql += string.Format(" IN_RELATORIO_ESPECIFICO = '{0}', ", arquivo.RelEspecifico);
            sql += string.Format(" ID_TEMA = '{0}', ", arquivo.idTema);
            sql += string.Format(" DT_VIGENCIA = '{0}', ", arquivo.AnoVigencia);
            // The name is decided in SQL. When @RelEspecifico is 'True', it is copied from
            // DS_RELATORIO of the ARQUIVOS_RELATORIOS_ESPECIFICOS row for this area, theme and
            // idRelatorioEspecifico ({1}); otherwise the typed name ({0}) is kept. If that
            // subquery finds no row, the column becomes NULL.
            sql += string.Format(" DS_NOME_REDUZIDO = CASE WHEN @RelEspecifico = 'True' THEN (SELECT DS_RELATORIO FROM ARQUIVOS_RELATORIOS_ESPECIFICOS" +
                                " WHERE ID_AREA = " + arquivo.idArea + "AND ID_TEMA = " + arquivo.idTema + " " +
                                "AND ID_RELATORIO = '{1}')" +
                                "ELSE '{0}'" +
                                "END, ", string.IsNullOrEmpty(arquivo.dsNomeResumido)? "" : arquivo.dsNomeResumido.Trim().Replace("'", "''"), arquivo.idRelatorioEspecifico);
            if (arquivo.idUnidadeGestora.HasValue)
            {
                sql += string.Format(" ID_UNIDADEGESTORA = '{0}', ", arquivo.idUnidadeGestora);
            }
            else
                sql += " ID_UNIDADEGESTORA = null, ";
            sql += string.Format(" ID_ENTIDADE = '{0}', ", arquivo.idEntidade);
            sql += string.Format(" ID_RELATORIOS_ESPECIFICOS = '{0}', ", arquivo.idRelatorioEspecifico);
            if (arquivo.dtVigenciaInicial.HasValue)
            {
                sql += string.Format("DT_VIGENCIA_INICIO = '{0}', ", arquivo.dtVigenciaInicial.Value.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
                sql += "DT_VIGENCIA_INICIO = null, ";
            if (arquivo.dtVigenciaFinal.HasValue)
            {
                sql += string.Format("DT_VIGENCIA_FIM = '{0}', ", arquivo.dtVigenciaFinal.Value.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
                sql += "DT_VIGENCIA_FIM = null, ";
            sql += string.Format(" DS_DESCRICAO = '{0}', ", string.IsNullOrEmpty(arquivo.dsDescricao)? "" : arquivo.dsDescricao.Trim().Replace("'", "''"));
            sql += string.Format(" IMG_ARQUIVO = '{0}'", string.IsNullOrEmpty(arquivo.ArquivoUpload)? "" : arquivo.ArquivoUpload.Trim().Replace("'", "''"));
            sql += string.Format(" WHERE ID_ARQUIVOS_GERAIS = '{0}' ", arquivo.idArquivo);
            using (Conexao = new Contexto())
            {
                // bool.ToString yields True or False, so the parameter matches the 'True' literal
                // in the CASE exactly when RelEspecifico is true.
                Conexao.Executa(sql, new SqlParameter("@RelEspecifico", arquivo.RelEspecifico.ToString()));
            }
        }

        /// <summary>
        /// int.Parse turns the id into a number before it is placed in the statement. A non-numeric
        /// or empty string throws FormatException and nothing is deleted.
        /// </summary>
        public void Excluir(string idArquivo)
        {
            using (Conexao = new Contexto())
            {
                string sql = string.Format("DELETE FROM ARQUIVOS_GERAIS WHERE ID_ARQUIVOS_GERAIS = {0} ", int.Parse(idArquivo));

                Conexao.Executa(sql);
            }
        }

        /// <summary>
        /// The INNER JOIN drops files whose area and theme pair has no ARQUIVOS_TEMAS row. The LEFT
        /// JOIN keeps files with no matching specific report.
        /// </summary>
        public IEnumerable<Arquivos> ListarTodos()
        {
            using (Conexao = new Contexto())
            {
                string sql = " SELECT DISTINCT ag.ID_ARQUIVOS_GERAIS,";
                sql += " ag.ID_RELATORIOS_ESPECIFICOS,";
                // A blank or NULL name or description falls back to the report's DS_RELATORIO or
                // DS_OBJETIVO. Those are NULL as well when no report matched.
                sql += " CASE WHEN ag.DS_NOME_REDUZIDO = '' OR ag.DS_NOME_REDUZIDO IS NULL";
                sql += "   THEN ae.DS_RELATORIO";
                sql += "   ELSE ag.DS_NOME_REDUZIDO";
                sql += " END AS DS_NOME_REDUZIDO,";
                sql += " CASE WHEN ag.DS_DESCRICAO = '' OR ag.DS_DESCRICAO IS NULL";
                sql += "   THEN ae.DS_OBJETIVO";
                sql += "   ELSE ag.DS_DESCRICAO";
                sql += " END AS DS_DESCRICAO,";
                sql += " ag.DT_VIGENCIA,";
                sql += " ag.DT_VIGENCIA_FIM,";
                sql += " ag.DT_VIGENCIA_INICIO,";
                sql += " ag.ID_AREA,";
                sql += " ag.ID_ENTIDADE,";
                sql += " ag.ID_RELATORIO,";
                sql += " ag.ID_TEMA,";
                sql += " tema.DS_NOME_TEMA,";
                sql += " ag.ID_UNIDADEGESTORA,";
                sql += " ag.IMG_ARQUIVO,";
                sql += " ag.IN_RELATORIO_ESPECIFICO";
                sql += " FROM   ARQUIVOS_GERAIS ag";
                sql += " INNER JOIN ARQUIVOS_TEMAS tema";
                sql += "   ON tema.ID_TEMA = ag.ID_TEMA";
                sql += "   AND tema.ID_AREA = ag.ID_AREA";
                sql += " LEFT JOIN ARQUIVOS_RELATORIOS_ESPECIFICOS ae";
                sql += "   ON ae.ID_RELATORIO = ag.ID_RELATORIOS_ESPECIFICOS";
                sql += "   AND ae.ID_TEMA = ag.ID_TEMA";
                sql += "   AND ae.ID_AREA = ag.ID_AREA";
                // Theme 4 rows are kept only when their start date lies within the matched
                // report's validity range. A NULL date on either side is replaced by the literal
                // bounds, which gives a very wide range. Rows of any other theme pass
                // unconditionally.
                sql += " WHERE(ag.ID_TEMA = '4' and isnull(ag.DT_VIGENCIA_INICIO, '01/01/1900')";
                sql += " BETWEEN isnull(ae.DT_VIGENCIA_INICIO, '01/01/1900') AND isnull(ae.DT_VIGENCIA_FIM, '12/31/2999')) ";
                sql += "               or ag.ID_TEMA <> '4'";

                // ListaArquivos reads the whole result into a List before the using block disposes
                // the Contexto, so callers get data that no longer depends on the open reader.
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return ListaArquivos(reader);
            }
        }

        public Arquivos ListarPorId(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a sequence rather than one object, and the sequence is empty when no row has
        /// that id. The LEFT JOIN keeps the file even when its theme row is missing; dsTema then
        /// comes back as an empty string.
        /// </summary>
        public IEnumerable<Arquivos> ListarArquivoPorId(int id)
        {
            using(Conexao = new Contexto())
            {
                string sql = "SELECT *, tema.DS_NOME_TEMA FROM ARQUIVOS_GERAIS";
                sql += "       LEFT JOIN ARQUIVOS_TEMAS tema";
                sql += "                 ON tema.ID_TEMA = ARQUIVOS_GERAIS.ID_TEMA";
                sql += "                 AND tema.ID_AREA = ARQUIVOS_GERAIS.ID_AREA";
                sql += "                 WHERE ID_ARQUIVOS_GERAIS =" + id;
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return ListaArquivos(reader);
            }
        }

        /// <summary>
        /// Maps each row to an Arquivos and closes the reader once the rows run out.
        /// DBNull.ToString() gives an empty string, which is how the checks below detect NULL
        /// columns.
        /// </summary>
        private List<Arquivos> ListaArquivos(SqlDataReader reader)
        {
            List<Arquivos> lstArquivos = new List<Arquivos>();
            while (reader.Read())
            {
                Arquivos Arquivo = new Arquivos();
                // ID_AREA, ID_ARQUIVOS_GERAIS, ID_TEMA and ID_ENTIDADE are parsed without a
                // fallback, so a NULL in any of them makes int.Parse throw FormatException.
                Arquivo.idArea = int.Parse(reader["ID_AREA"].ToString());
                Arquivo.idArquivo = int.Parse(reader["ID_ARQUIVOS_GERAIS"].ToString());
                Arquivo.idTema = int.Parse(reader["ID_TEMA"].ToString());
                Arquivo.dsTema = reader["DS_NOME_TEMA"].ToString();
                // A NULL year or a NULL specific-report id becomes 0 instead of failing the parse.
                Arquivo.AnoVigencia = int.Parse(string.IsNullOrEmpty(reader["DT_VIGENCIA"].ToString()) ? "0" : reader["DT_VIGENCIA"].ToString());
                Arquivo.idRelatorioEspecifico = int.Parse(
                                                string.IsNullOrEmpty(reader["ID_RELATORIOS_ESPECIFICOS"].ToString()) ? "0" :
                                                reader["ID_RELATORIOS_ESPECIFICOS"].ToString());
                // Convert.ToBoolean accepts True or False text. A NULL column gives an empty
                // string, which it rejects with FormatException.
                Arquivo.RelEspecifico = Convert.ToBoolean(reader["IN_RELATORIO_ESPECIFICO"].ToString());

                Arquivo.dsNomeResumido = reader["DS_NOME_REDUZIDO"].ToString();
                // Non-NULL values are unboxed straight from the reader, so these columns must hold
                // an int and a DateTime; any other stored type throws InvalidCastException.
                Arquivo.idUnidadeGestora = !string.IsNullOrEmpty(reader["ID_UNIDADEGESTORA"].ToString()) ? (int?)reader["ID_UNIDADEGESTORA"] : null;
                Arquivo.idEntidade = int.Parse(reader["ID_ENTIDADE"].ToString());
                Arquivo.dtVigenciaInicial = !string.IsNullOrEmpty(reader["DT_VIGENCIA_INICIO"].ToString()) ? (DateTime?)reader["DT_VIGENCIA_INICIO"] : null;
                Arquivo.dtVigenciaFinal = !string.IsNullOrEmpty(reader["DT_VIGENCIA_FIM"].ToString()) ? (DateTime?)reader["DT_VIGENCIA_FIM"] : null;
                Arquivo.dsDescricao = reader["DS_DESCRICAO"].ToString();
                Arquivo.ArquivoUpload = reader["IMG_ARQUIVO"].ToString();
                // When a specific report is set but DT_VIGENCIA was empty, the year is taken from
                // the start date. For example, idRelatorioEspecifico 7, AnoVigencia 0 and a start
                // date in year Y give AnoVigencia Y. With no start date the year stays 0.
                if (Arquivo.idRelatorioEspecifico != 0 && Arquivo.AnoVigencia == 0)
                    if (Arquivo.dtVigenciaInicial != null)
                        Arquivo.AnoVigencia = Arquivo.dtVigenciaInicial.Value.Year;

                lstArquivos.Add(Arquivo);
            }

            // The reader is closed here, so the caller cannot read from it again.
            reader.Close();
            return lstArquivos;

        }

        public IEnumerable<Arquivos> ListarTodosCombo()
        {
            throw new NotImplementedException();
        }

        public string BuscarGP()
        {
            throw new NotImplementedException();
        }
    }
}
