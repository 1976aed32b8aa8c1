/*
 * Reads rows from tables such as AGENDAMENTO, DBDESTINO, ARQUIVOS_TEMAS and PARAMETRIZACOES_PORTAL
 * and maps them into Util or other small model objects. Queries on the main store go through a
 * Contexto kept in Conexao. Queries on a caller-named database go through a ContextoOutros kept in
 * ConexaoOutros. Each public method opens a new context in a using block and runs one query via
 * ExecutaDr. The rows are read either inline or by a private mapping method that reads every row
 * and closes the reader, so the list is complete before the context is disposed. Some filter lists
 * start with a synthetic entry coded -1 or 9999.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.Modelo.Dominio;
using System.Data;
using System.Data.SqlClient;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.RepositorioADOAdmTB.Conexao;

namespace Torravo.TB.RepositorioADOAdmTB.Repositorio
{
    public class UtilRepositorioADO
    {
        /// <summary>
        /// Reassigned by every method that queries the main store. After a call it still refers to
        /// the disposed context, so it carries no data between calls.
        /// </summary>
        private Contexto Conexao;
        private ContextoOutros ConexaoOutros;
        /// <summary>
        /// Fills only anoVigencia. int.Parse throws FormatException when EXERCICO_ANO is null,
        /// because DBNull turns into an empty string.
        /// </summary>
        private List<Util> TransformaEmListaUtil(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                obj.anoVigencia = int.Parse(reader["EXERCICO_ANO"].ToString());
                list.Add(obj);
            }
            reader.Close();
            return list;
        }
        public IEnumerable<Util> ListarTodosAnos()
        {
            using (Conexao = new Contexto())
            {
                // DISTINCT leaves one entry per year, and with no ORDER BY the order is whatever
                // the server returns.
                String sql = "select distinct EXERCICO_ANO from AGENDAMENTO";
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaEmListaUtil(reader);
            }
        }
        /// <summary>
        /// Returns the years of bases in the given area, newest first, reading the rows inline.
        /// </summary>
        public IEnumerable<Util> ListarAnosPorArea(int idArea)
        {
            List<Util> list = new List<Util>();

            // Any failure is written to the console and passed on to the caller.
            try
            {
                using (Conexao = new Contexto())
                {
                    // idArea is an int, so the formatted text holds only digits and a possible
                    // minus sign.
                    string strQuery = string.Format("SELECT DISTINCT DT_ANOEXERCICIO FROM DBDESTINO WHERE DBDESTINO.ID_AREA = {0} ORDER BY DT_ANOEXERCICIO DESC", idArea);
                    var reader = Conexao.ExecutaDr(strQuery);
                    while (reader.Read())
                    {
                        list.Add(new Util() { anoVigencia = int.Parse(reader["DT_ANOEXERCICIO"].ToString()) });
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            return list;
        }

        public IEnumerable<Temas> ListarTodosTemasAtivos()
        {
            using (Conexao = new Contexto())
            {
                // Any nonzero IN_ATIVO counts as active, and rows are sorted by theme name.
                string sql = "SELECT * FROM ARQUIVOS_TEMAS where IN_ATIVO <> 0 order by DS_NOME_TEMA ASC";
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return ListaDeTemas(reader);
            }
        }
       
        private List<Temas> ListaDeTemas(SqlDataReader reader)
        {
            List<Temas> list = new List<Temas>();
            while (reader.Read())
            {
                Temas obj = new Temas();
                obj.idTemaHidden = int.Parse(reader["ID_TEMA"].ToString());
                obj.idAreaTema = int.Parse(reader["ID_AREA"].ToString());
                obj.dsNomeTema = reader["DS_NOME_TEMA"].ToString();
                obj.dsDescricaoTema = reader["DS_DESCRICAO_TEMA"].ToString();
                // Convert.ToBoolean parses the text form, so it relies on IN_ATIVO reading as True
                // or False. IN_TEMA_PADRAO is kept as text.
                obj.inTemaAtivo = Convert.ToBoolean(reader["IN_ATIVO"].ToString());
                obj.inTemaPadrao = reader["IN_TEMA_PADRAO"].ToString();

                list.Add(obj);
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Follows AGENDAMENTO to CONFIG_TRABALHO_AGENDAMENTO to TRABALHO to DBDESTINO. It keeps
        /// bases whose schedule year equals anoExercicio and whose area equals idArea.
        /// </summary>
        public IEnumerable<Util> ListarTodasEntidades(int idArea, int anoExercicio)
        {

            using (Conexao = new Contexto())
            {
                // DISTINCT lists a base reached through several jobs of the same year only once.
                string sql = String.Format(@"select distinct DBDESTINO.* from AGENDAMENTO 
	                                              inner join CONFIG_TRABALHO_AGENDAMENTO on CONFIG_TRABALHO_AGENDAMENTO.ID_AGENDAMENTO =  AGENDAMENTO.ID_AGENDAMENTO
                                                  inner join TRABALHO on CONFIG_TRABALHO_AGENDAMENTO.ID_TRABALHO = TRABALHO.ID_TRABALHO
                                                  inner join DBDESTINO on DBDESTINO.ID_DBDESTINO = TRABALHO.ID_DBDESTINO
                                                  where AGENDAMENTO.EXERCICO_ANO = '{0}' and DBDESTINO.ID_AREA = {1}", anoExercicio, idArea);

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaListaEntidades(reader);
            }
        }

        /// <summary>
        /// Of the DBDESTINO.* columns, only ID_DBDESTINO, NM_DBDESTINO and NM_PROPRIETARIO are
        /// read, and the owner name goes into dsNomeEntidade.
        /// </summary>
        private List<Util> TransformaListaEntidades(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                obj.idEntidade = int.Parse(reader["ID_DBDESTINO"].ToString());
                obj.nmBancoDestino = reader["NM_DBDESTINO"].ToString();
                obj.dsNomeEntidade = reader["NM_PROPRIETARIO"].ToString();
                list.Add(obj);
            }
            reader.Close();
            return list;
        }

        public IEnumerable<Util> ListarUnidadesgestoras(int idArea, string BancoDados, int AnoVigencia)
        {
            using (ConexaoOutros = new ContextoOutros(BancoDados))
            {
                string sql = "";
                // Area 2 reads LC_Dim_UnidadeGestora joined to LC_Dim_ProcessoLicitatorio, and
                // area 4 reads CP_Dim_UnidadeGestora without code -1. Any other area leaves sql
                // empty, and ExecuteReader then throws InvalidOperationException.
                switch (idArea)
                {
                    case 2:
                        sql = "SELECT distinct ds_UnidadeGestora,cdUnidadeGestora ";
                        sql += "From LC_Dim_UnidadeGestora UG ";
                        sql += "INNER JOIN LC_Dim_ProcessoLicitatorio ";
                        sql += "ON UG.cdUnidadeGestora = LC_Dim_ProcessoLicitatorio.id_UnidadeGestora ";
                        sql += "Where cdUnidadeGestora Is Not Null ";
                        // The correlated subquery keeps only rows from the latest ano recorded for
                        // each unit code. A unit present in many years is therefore listed with
                        // its latest description.
                        sql += "AND ano = (SELECT MAX(ANO) FROM LC_Dim_UnidadeGestora where LC_Dim_UnidadeGestora.cdUnidadeGestora = UG.cdUnidadeGestora) ";
                        sql += "ORDER BY ds_UnidadeGestora DESC ";
                        break;
                    case 4: //GESTAO FISCAL
                        sql = String.Format(@"SELECT DISTINCT cd_UnidadeGestora, ds_UnidadeGestora FROM CP_Dim_UnidadeGestora where cd_UnidadeGestora <> -1");
                        break;
                }

                SqlDataReader reader = ConexaoOutros.ExecutaDr(sql);
                // idArea is passed on because the two queries name the code column differently,
                // cdUnidadeGestora versus cd_UnidadeGestora.
                return TransformaListaUG(reader, idArea);
            }
        }


        /// <summary>
        /// Runs the same query as area 2 in ListarUnidadesgestoras. The rows go to the filter
        /// fields as text, after a CONSOLIDADA entry coded -1.
        /// </summary>
        public IEnumerable<Util> ListarUnidadesgestorasFiltro(string BancoDados)
        {
            using (ConexaoOutros = new ContextoOutros(BancoDados))
            {
                string sql = "";

                sql = "SELECT distinct ds_UnidadeGestora,cdUnidadeGestora ";
                sql += "From LC_Dim_UnidadeGestora UG ";
                sql += "INNER JOIN LC_Dim_ProcessoLicitatorio ";
                sql += "ON UG.cdUnidadeGestora = LC_Dim_ProcessoLicitatorio.id_UnidadeGestora ";
                sql += "Where cdUnidadeGestora Is Not Null ";
                sql += "AND ano = (SELECT MAX(ANO) FROM LC_Dim_UnidadeGestora where LC_Dim_UnidadeGestora.cdUnidadeGestora = UG.cdUnidadeGestora) ";
                sql += "ORDER BY ds_UnidadeGestora DESC ";


                SqlDataReader reader = ConexaoOutros.ExecutaDr(sql);
                return TransformaListaUGFiltro(reader);
            }
        }

        public IEnumerable<Util> ListarOrgaoFiltro(string BancoDados, int anoVigencia)
        {
            using (ConexaoOutros = new ContextoOutros(BancoDados))
            {
                string sql = "";

                sql = "SELECT DISTINCT LC_Dim_Orgao.id_Orgao idOrgao ";
                sql += ", LC_Dim_Orgao.ds_OrgaoAbreviado orgao ";
                sql += "FROM LC_Dim_Orgao ";
                sql += "WHERE LC_Dim_Orgao.id_Orgao <> -1 ";
                // anoVigencia is an int, so concatenating it adds only digits. Only level-1 rows
                // (nr_Nivel = 1) of that year are listed, sorted by abbreviation.
                sql += "AND LC_Dim_Orgao.dt_Ano = " + anoVigencia.ToString() + " ";
                sql += "AND nr_Nivel = 1 ";
                sql += "ORDER BY LC_Dim_Orgao.ds_OrgaoAbreviado ";

                SqlDataReader reader = ConexaoOutros.ExecutaDr(sql);
                return TransformaListaOrgaoFiltro(reader);
            }
        }

        private List<Util> TransformaListaOrgaoFiltro(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            Util obj = new Util();
            obj.filtroOrgaoCodigo = "-1";
            obj.filtroOrgao = "Todos";
            list.Add(obj);
            while (reader.Read())
            {
                Util orgao = new Util();
                orgao.filtroOrgaoCodigo = reader["idOrgao"].ToString();
                orgao.filtroOrgao = reader["orgao"].ToString();
                list.Add(orgao);
            }
            reader.Close();
            return list;
        }



        public string ListarInstancia()
        {
            string instancia = "";
            using (Conexao = new Contexto())
            {
                string sql = "SELECT DS_INSTANCIA FROM PARAMETRIZACOES_PORTAL";
                SqlDataReader reader = Conexao.ExecutaDr(sql);

                // Every row overwrites instancia, so with several rows the last one read wins.
                while (reader.Read())
                {
                    instancia = reader["DS_INSTANCIA"].ToString();
                }
                
            }
            return instancia;

        }

        private List<Util> TransformaListaUGFiltro(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            Util obj = new Util();
            obj.filtroUnidadeGestora = "CONSOLIDADA";
            obj.filtroUnidadeGestoraCodigo = "-1";
            list.Add(obj);
            while (reader.Read())
            {
                Util unidade = new Util();
                unidade.filtroUnidadeGestoraCodigo = reader["cdUnidadeGestora"].ToString();
                unidade.filtroUnidadeGestora = reader["ds_UnidadeGestora"].ToString();
                list.Add(unidade);
            }
            reader.Close();
            return list;
        }


        /// <summary>
        /// Area 2 rows map straight across. Every other area gets a Consolidado entry with id 9999
        /// first and then reads cd_UnidadeGestora. int.Parse throws when a code is null.
        /// </summary>
        private List<Util> TransformaListaUG(SqlDataReader reader, int area)
        {
            List<Util> list = new List<Util>();
            if (area == 2)
            {
                while (reader.Read())
                {
                    Util obj = new Util();
                    obj.idUnidadeGestora = int.Parse(reader["cdUnidadeGestora"].ToString());
                    obj.nmUnidadeGestora = reader["ds_UnidadeGestora"].ToString();
                    list.Add(obj);
                }
            }
            else
            {
                Util consolidado = new Util();
                consolidado.idUnidadeGestora = 9999;
                consolidado.nmUnidadeGestora = "Consolidado";
                list.Add(consolidado);
                while (reader.Read())
                {

                    Util obj = new Util();
                    obj.idUnidadeGestora = int.Parse(reader["cd_UnidadeGestora"].ToString());
                    obj.nmUnidadeGestora = reader["ds_UnidadeGestora"].ToString();
                    list.Add(obj);
                }
            }

            reader.Close();
            return list;
        }

        /// <summary>
        /// Lists report ids and names linked to the theme. ID_RELATORIO is parsed as an int during
        /// mapping.
        /// </summary>
        public IEnumerable<Util> ListarRelatoriosEspecificos(int idTema)
        {
            using (Conexao = new Contexto())
            {
                string sql = "select ID_RELATORIO, DS_RELATORIO from ARQUIVOS_RELATORIOS_ESPECIFICOS where ID_TEMA = " + idTema.ToString();

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaListaRelEspecificos(reader);
            }
        }
        /// <summary>
        /// Returns DS_OBJETIVO for one report of one theme, as a list with one entry per matching
        /// row, possibly none.
        /// </summary>
        public IEnumerable<Util> ListarRelatoriosEspecificosDescricao(int id, int idTema)
        {
            using (Conexao = new Contexto())
            {
                string sql = "select DS_OBJETIVO from ARQUIVOS_RELATORIOS_ESPECIFICOS where ID_RELATORIO = " + id.ToString() + " and ID_TEMA = " + idTema.ToString();

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaListaRelEspecificosDescricao(reader);
            }
        }

        private List<Util> TransformaListaRelEspecificosDescricao(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                obj.dsObjetivo = reader["DS_OBJETIVO"].ToString();
                list.Add(obj);
            }
            reader.Close();
            return list;
        }
        private List<Util> TransformaListaRelEspecificos(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                obj.idRelatorioEspecifico = int.Parse(reader["ID_RELATORIO"].ToString());
                obj.nmRelatorioEspecifico = reader["DS_RELATORIO"].ToString();
                list.Add(obj);
            }
            reader.Close();
            return list;
        }

        public IEnumerable<Util> RetornaTamanhoMaximoArquivo()
        {
            using (Conexao = new Contexto())
            {
                // TOP 1 without ORDER BY takes whichever row the server returns first. An empty
                // table yields an empty list, so callers must check before reading the size.
                string sql = "SELECT TOP 1 NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD FROM PARAMETRIZACOES_PORTAL ";

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaListaTamanhoMaximoArquivo(reader);
            }
        }
        private List<Util> TransformaListaTamanhoMaximoArquivo(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                // int.Parse throws when the size column is null.
                obj.TamanhoMaximoArquivo = int.Parse(reader["NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD"].ToString());
                list.Add(obj);
            }
            reader.Close();
            return list;
        }
        /// <summary>
        /// Looks for a file with this name in ARQUIVOS_GERAIS under the area that owns the theme. A
        /// non-empty result means a match, and ExisteArquivo then holds that area id rather than a
        /// flag.
        /// </summary>
        public IEnumerable<Util> RetornaExisteArquivos(int idTema, string nomeArquivo)
        {
            using (Conexao = new Contexto())
            {
                string sql = "SELECT ID_AREA ";
                sql += " FROM   ARQUIVOS_GERAIS ag";
                sql += " WHERE ag.ID_AREA = (SELECT ID_AREA";
                sql += "                   FROM   ARQUIVOS_TEMAS";
                // If ID_TEMA matches more than one theme row, SQL Server rejects the = comparison
                // with an error. If it matches none, the NULL comparison matches nothing and the
                // list is empty.
                sql += "                  WHERE  ID_TEMA = " + idTema.ToString() + ")";
                // Doubling single quotes keeps the name inside the string literal, and a null name
                // is searched as an empty one.
                sql += "    AND ag.IMG_ARQUIVO = '" + (nomeArquivo ?? "").Replace("'", "''") + "'";

                SqlDataReader reader = Conexao.ExecutaDr(sql);
                return TransformaListaRetornaExisteArquivos(reader);
            }
        }
        private List<Util> TransformaListaRetornaExisteArquivos(SqlDataReader reader)
        {
            List<Util> list = new List<Util>();
            while (reader.Read())
            {
                Util obj = new Util();
                obj.ExisteArquivo = int.Parse(reader["ID_AREA"].ToString());
                list.Add(obj);
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Returns pairs of database name as key and owner as value, both trimmed, newest exercise
        /// year first. Being a List, it can hold the same key more than once. idProduto is compared
        /// with ID_AREA.
        /// </summary>
        public List<KeyValuePair<string, string>> ListarTodasBasesProprietario(int idProduto)
        {
            string sql = "SELECT NM_PROPRIETARIO, DT_ANOEXERCICIO, NM_DBDESTINO";
            sql += "  FROM DBDESTINO";
            sql += " WHERE TP_TIPODW = 1"; // Utiliza todas as bases
            sql += "   AND ID_AREA = " + idProduto; //filtro por ID_Area
            sql += "   AND EXISTS(SELECT ID_DBDESTINO FROM CONFIGDB WHERE ID_DBDESTINO = DBDESTINO.ID_DBDESTINO)"; // Base deve possuir Configuração de DW criado
            sql += " ORDER BY DT_ANOEXERCICIO DESC";

            List<KeyValuePair<string, string>> listBases = new List<KeyValuePair<string, string>>();
            using (Conexao = new Contexto())
            {
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                while (reader.Read())
                {
                    listBases.Add(new KeyValuePair<string, string>(reader["NM_DBDESTINO"].ToString().Trim(), reader["NM_PROPRIETARIO"].ToString().Trim()));
                }

            }
            return listBases;
        }
        /// <summary>
        /// Retorna uma lista com todas as areas das bases
        /// </summary>
        public List<int> ListarTodasAreasBases()
        {
            List<int> areas = new List<int>();

            string sql = "SELECT DISTINCT ID_AREA";
            sql += "  FROM DBDESTINO";
            sql += " WHERE TP_TIPODW = 1"; // Utiliza todas as bases
            // Each area appears once, highest first.
            sql += " ORDER BY ID_AREA DESC";

            using (Conexao = new Contexto())
            {
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                while (reader.Read())
                {
                    areas.Add(int.Parse(reader["ID_AREA"].ToString()));
                }
            }
            return areas;
        }

        /// <summary>
        /// Busca a estrutura de níveis da receita
        /// </summary>
        /// <returns>Lista de níveis (número e descrição)</returns>
        public List<KeyValuePair<string, string>> BuscaEstruturaNiveisReceita()
        {
            // The procedure is called through query text with no parameters, and nr_nivel is kept
            // as a string.
            string sql = "exec up_EstruturaNiveisReceita";
            List<KeyValuePair<string, string>> retorno = new List<KeyValuePair<string, string>>();
            using (Conexao = new Contexto())
            {
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                while (reader.Read())
                {
                    retorno.Add(new KeyValuePair<string, string>(reader["nr_nivel"].ToString().Trim(), reader["ds_Nivel"].ToString().Trim()));
                }
            }

            return retorno;


        }
        /// <summary>
        /// Busca todas as unidades gestoras financeiras
        /// </summary>
        /// <returns>Lista de unidades gestoras</returns>
        public List<UGSistema> BuscaUgsFinanceira()
        {
            string sql = "exec up_BuscaTdasUgsFinanceira";
            List<UGSistema> retorno = new List<UGSistema>();
            using (Conexao = new Contexto())
            {
                SqlDataReader reader = Conexao.ExecutaDr(sql);
                while (reader.Read())
                {
                    // Reads columns by position, so the procedure must return an int code followed
                    // by two strings in that order. GetInt32 throws InvalidCastException for
                    // another type, and GetString throws SqlNullValueException on NULL.
                    retorno.Add(new UGSistema()
                    {
                        cdUnidadegestora =  reader.GetInt32(0),
                        dsUnidadeGestora = reader.GetString(1),
                        nmDbDestino = reader.GetString(2)
                    });
                }
            }

            return retorno;
        }

        /// <summary>
        /// Returns distinct function names that occur on at least one cp_Fato_EmpenhoDespesa row of
        /// the chosen database.
        /// </summary>
        public List<string> RecuperarFuncoes(string BancoDados)
        {
            using (ConexaoOutros = new ContextoOutros(BancoDados))
            {
                string sql = "SELECT distinct ds_funcao from CP_Dim_Funcao ";
                sql+= " inner join cp_Fato_EmpenhoDespesa ON cp_Fato_EmpenhoDespesa.id_Funcao = CP_Dim_Funcao.id_Funcao ";
                // Drops null, empty and whitespace-only names. isnull turns null into an empty
                // string, and trimming both sides leaves such values with length zero.
                sql+= " where len(rtrim(ltrim(isnull(ds_funcao,'')))) > 0 ";

                SqlDataReader reader = ConexaoOutros.ExecutaDr(sql);

                List<string> list = new List<string>();
                while (reader.Read())
                {
                    list.Add(reader["ds_funcao"].ToString());
                }
                reader.Close();
                return list;
            }
        }
    }
}
