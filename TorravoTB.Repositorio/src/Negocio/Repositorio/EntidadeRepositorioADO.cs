/*
 * Reads and writes rows of the ESTRUTURA_ORGANIZACIONAL table as Entidade objects by building SQL
 * text and running it through a short-lived Contexto. Salvar chooses between an INSERT and an
 * UPDATE based on the key. Excluir deletes a row by its key. ListarTodos and ListarPorId run a
 * self-join query and turn the rows into entities with one shared mapper. Each public database
 * operation creates its own Contexto, keeps it in the Conexao field while it runs, and disposes it
 * in a finally block, so no connection outlives a call.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Torravo.TB.Negocio.Repositorio
{
    public class EntidadeRepositorioADO : IRepositorio<Entidade>
    {
        /// <summary>
        /// Holds only the Contexto of the operation currently running; every method assigns a new
        /// instance before use and disposes it in its own finally, so the field is never reused
        /// across calls.
        /// </summary>
        private Contexto Conexao;
        //BUSCO DO BANCO DE DADOS E RETORNO PARA LISTA
        private List<Entidade> ListaEstruturaOrganizacional(SqlDataReader reader)
        {
            List<Entidade> lsEstruturaOrganizacional = new List<Entidade>();

            while (reader.Read())
            {
                Entidade EstruturaOrganizacional = new Entidade
                {
                    idEstruturaOrganizacional = int.Parse(reader["ID_ESTRUTURA_ORGANIZACIONAL"].ToString()),
                    dsEntidadeNome = reader["DS_ENTIDADE_NOME"].ToString(),
                    idEntidadePai = int.Parse(reader["ID_ENTIDADE_PAI"].ToString()),
                    dsEntidadeVinculadaLicensa = Convert.ToBoolean(!string.IsNullOrEmpty(reader["DS_ENTIDADE_VINCULADA_LICENCA_USO"].ToString()) ? reader["DS_ENTIDADE_VINCULADA_LICENCA_USO"].ToString().Trim().Replace("\"", "").Replace("'", "") : "false"),
                    dsEntidadeSite = reader["DS_ENTIDADE_SITE"].ToString(),
                    dsEnderecoExternoOrganizacional = reader["DS_ENTIDADE_ESTRUTURAORGANIZACIONAL_CAMINHO_ARQUIVO"].ToString(),
                    dsEntidadeCompetencia = reader["DS_ENTIDADE_COMPETENCIA"].ToString(),
                    dsEntidadeLogradouro = reader["DS_ENTIDADE_LOGRADOURO"].ToString(),
                    dsEntidadeComplemento = reader["DS_ENTIDADE_COMPLEMENTO"].ToString(),
                    dsEntidadeBairro = reader["DS_ENTIDADE_BAIRRO"].ToString(),
                    dsEntidadeCep = reader["DS_ENTIDADE_CEP"].ToString(),
                    nrEntidadeTelefone = reader["NR_ENTIDADE_TELEFONE"].ToString(),
                    nrEntidadeCelular = reader["NR_ENTIDADE_CELULAR"].ToString(),
                    nrEntidadeFax = reader["NR_ENTIDADE_FAX"].ToString(),
                    dsEntidadeEmailPrincipal = reader["DS_ENTIDADE_EMAIL_PRINCIPAL"].ToString(),
                    dsEntidadeHorarioAtendimento = reader["DS_ENTIDADE_HORARIO_ATENDIMENTO"].ToString(),
                    dsEntidadeContatoEletronico = reader["DS_ENTIDADE_CONTATO_ELETRONICO"].ToString(),
                    dsResponsavelNome = reader["DS_RESPONSAVEL_NOME"].ToString(),
                    nrResponsavelTelefone = reader["NR_RESPONSAVEL_TELEFONE"].ToString(),
                    nrResponsavelCelular = reader["NR_RESPONSAVEL_CELULAR"].ToString(),
                    dsResponsavelEmail = reader["DS_RESPONSAVEL_EMAIL"].ToString(),
                    AnoVigencia = int.Parse(!string.IsNullOrEmpty(reader["ANO_UNIDADEGESTORA"].ToString()) ? reader["ANO_UNIDADEGESTORA"].ToString() : "0"),
                    idEntidade = int.Parse(!string.IsNullOrEmpty(reader["ENTIDADE_UNIDADEGESTORA"].ToString()) ? reader["ENTIDADE_UNIDADEGESTORA"].ToString() : "0"),
                    idUnidadeGestora =  !string.IsNullOrEmpty(reader["CODIGO_UNIDADEGESTORA"].ToString()) ? int.Parse(reader["CODIGO_UNIDADEGESTORA"].ToString()) : (int?)null,
                    possuiEntidadeVinculada = Convert.ToBoolean(!string.IsNullOrEmpty(reader["VINCULO"].ToString()) ? reader["VINCULO"].ToString().Trim().Replace("\"", "").Replace("'","") : "false"),
                    nrSIC = reader["NR_SIC"].ToString() == "1"
                };

                lsEstruturaOrganizacional.Add(EstruturaOrganizacional);
            }

            reader.Close();

            return lsEstruturaOrganizacional;
        }

        //SALVA O REGISTRO E FAZ O MAPEAMENTO PARA PERSISTIR NO BANCO
        private void Inserir(Entidade EstruturaOrganizacional)
        {
            // Builds one INSERT whose column list and value list must stay in the same order. That
            // is 24 columns, ending with ANO, CODIGO and ENTIDADE of UNIDADEGESTORA and NR_SIC.
            // The key column is not listed and not set here.
            string sql = "";
            //INSERIR
            sql = string.Format(" INSERT INTO ESTRUTURA_ORGANIZACIONAL ");
            sql += string.Format("( DS_ENTIDADE_NOME, ID_ENTIDADE_PAI, DS_ENTIDADE_VINCULADA_LICENCA_USO, " );
            sql += string.Format(" DS_ENTIDADE_SITE, DS_ENTIDADE_ESTRUTURAORGANIZACIONAL_CAMINHO_ARQUIVO, DS_ENTIDADE_COMPETENCIA, " );
            sql += string.Format(" DS_ENTIDADE_LOGRADOURO, DS_ENTIDADE_COMPLEMENTO, DS_ENTIDADE_BAIRRO, DS_ENTIDADE_CEP, NR_ENTIDADE_TELEFONE, ");
            sql += string.Format(" NR_ENTIDADE_CELULAR, NR_ENTIDADE_FAX, DS_ENTIDADE_EMAIL_PRINCIPAL, DS_ENTIDADE_HORARIO_ATENDIMENTO, " );
            sql += string.Format(" DS_ENTIDADE_CONTATO_ELETRONICO, DS_RESPONSAVEL_NOME, NR_RESPONSAVEL_TELEFONE, NR_RESPONSAVEL_CELULAR, " );
            sql += string.Format(" DS_RESPONSAVEL_EMAIL, ANO_UNIDADEGESTORA, CODIGO_UNIDADEGESTORA, ENTIDADE_UNIDADEGESTORA, NR_SIC) ");

            // Each text value is trimmed and has double and single quotes removed before being
            // placed inside a single-quoted literal, so "O'Brien" is stored as "OBrien". A null or
            // empty property is written as ''.
            sql += string.Format(" VALUES ('{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeNome)? EstruturaOrganizacional.dsEntidadeNome.Trim().Replace("\"", "").Replace("'", "") : "");
            // Numbers are also written inside quotes, for example '15', and the database converts
            // them to the column type.
            sql += string.Format(" '{0}', ", EstruturaOrganizacional.idEntidadePai);
            // A bool formats as True or False inside the quotes.
            sql += string.Format(" '{0}', ", EstruturaOrganizacional.dsEntidadeVinculadaLicensa);
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeSite) ? EstruturaOrganizacional.dsEntidadeSite.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEnderecoExternoOrganizacional) ? EstruturaOrganizacional.dsEnderecoExternoOrganizacional.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeCompetencia) ? EstruturaOrganizacional.dsEntidadeCompetencia.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeLogradouro) ? EstruturaOrganizacional.dsEntidadeLogradouro.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeComplemento) ? EstruturaOrganizacional.dsEntidadeComplemento.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeBairro) ? EstruturaOrganizacional.dsEntidadeBairro.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeCep) ? EstruturaOrganizacional.dsEntidadeCep.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeTelefone) ? EstruturaOrganizacional.nrEntidadeTelefone.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeCelular) ? EstruturaOrganizacional.nrEntidadeCelular.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeFax) ? EstruturaOrganizacional.nrEntidadeFax.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeEmailPrincipal) ? EstruturaOrganizacional.dsEntidadeEmailPrincipal.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeHorarioAtendimento) ? EstruturaOrganizacional.dsEntidadeHorarioAtendimento.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeContatoEletronico) ? EstruturaOrganizacional.dsEntidadeContatoEletronico.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsResponsavelNome) ? EstruturaOrganizacional.dsResponsavelNome.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrResponsavelTelefone) ? EstruturaOrganizacional.nrResponsavelTelefone.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrResponsavelCelular) ? EstruturaOrganizacional.nrResponsavelCelular.Trim().Replace("\"", "").Replace("'", "") : "");
            sql += string.Format(" '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsResponsavelEmail) ? EstruturaOrganizacional.dsResponsavelEmail.Trim().Replace("\"", "").Replace("'", "") : "");
            // A year of 0 is written as SQL null instead of '0', matching how the mapper turns an
            // empty year into 0.
            if (EstruturaOrganizacional.AnoVigencia != 0)
            {
                sql += string.Format(" '{0}', ", EstruturaOrganizacional.AnoVigencia);
            }
            else
            {
                sql += " null, "; 
            }
            // This field uses HasValue rather than a zero check, so only a missing code becomes
            // null.
            if (EstruturaOrganizacional.idUnidadeGestora.HasValue) 
            {
                sql += string.Format(" '{0}', ", EstruturaOrganizacional.idUnidadeGestora);
            }
            else
            {
                sql += " null, ";
            }
            if (EstruturaOrganizacional.idEntidade != 0) 
            {
                sql += string.Format(" '{0}', ", EstruturaOrganizacional.idEntidade);
            }
            else
            {
                sql += " null, ";
            }
            // This is the last value, so it has no trailing comma before the closing parenthesis.
            // true becomes '1' and false becomes '0'.
            sql += string.Format(" '{0}' ", EstruturaOrganizacional.nrSIC == false ? 0 : 1 );
            sql += string.Format(" ) ");
            // The connection is created only after the SQL text is complete; the finally disposes
            // it even if Executa throws.
            Conexao = new Contexto();
            try
            {
                Conexao.Executa(sql);
            }
            finally
            {
                Conexao.Dispose();
            }
        }

        //ALTERA O REGISTRO E FAZ O MAPEAMENTO PARA PERSISTIR NO BANCO
        public void Alterar(Entidade EstruturaOrganizacional)
        {
            string sql = "";
            sql = string.Format(" UPDATE ESTRUTURA_ORGANIZACIONAL SET ");
            sql += string.Format(" DS_ENTIDADE_NOME = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeNome) ? EstruturaOrganizacional.dsEntidadeNome.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" ID_ENTIDADE_PAI = '{0}', ", EstruturaOrganizacional.idEntidadePai );
            sql += string.Format(" DS_ENTIDADE_VINCULADA_LICENCA_USO = '{0}', ", EstruturaOrganizacional.dsEntidadeVinculadaLicensa );
            sql += string.Format(" DS_ENTIDADE_SITE = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeSite) ? EstruturaOrganizacional.dsEntidadeSite.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_ESTRUTURAORGANIZACIONAL_CAMINHO_ARQUIVO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEnderecoExternoOrganizacional) ? EstruturaOrganizacional.dsEnderecoExternoOrganizacional.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_COMPETENCIA = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeCompetencia) ? EstruturaOrganizacional.dsEntidadeCompetencia.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_LOGRADOURO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeLogradouro) ? EstruturaOrganizacional.dsEntidadeLogradouro.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_COMPLEMENTO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeComplemento) ? EstruturaOrganizacional.dsEntidadeComplemento.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_BAIRRO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeBairro) ? EstruturaOrganizacional.dsEntidadeBairro.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_CEP = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeCep) ? EstruturaOrganizacional.dsEntidadeCep.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" NR_ENTIDADE_TELEFONE = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeTelefone) ? EstruturaOrganizacional.nrEntidadeTelefone.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" NR_ENTIDADE_CELULAR = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeCelular) ? EstruturaOrganizacional.nrEntidadeCelular.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" NR_ENTIDADE_FAX = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrEntidadeFax) ? EstruturaOrganizacional.nrEntidadeFax.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_EMAIL_PRINCIPAL = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeEmailPrincipal) ? EstruturaOrganizacional.dsEntidadeEmailPrincipal.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_HORARIO_ATENDIMENTO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeHorarioAtendimento) ? EstruturaOrganizacional.dsEntidadeHorarioAtendimento.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_ENTIDADE_CONTATO_ELETRONICO = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsEntidadeContatoEletronico) ? EstruturaOrganizacional.dsEntidadeContatoEletronico.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_RESPONSAVEL_NOME = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsResponsavelNome) ? EstruturaOrganizacional.dsResponsavelNome.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" NR_RESPONSAVEL_TELEFONE = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrResponsavelTelefone) ? EstruturaOrganizacional.nrResponsavelTelefone.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" NR_RESPONSAVEL_CELULAR = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.nrResponsavelCelular) ? EstruturaOrganizacional.nrResponsavelCelular.Replace("\"","").Replace("'","") : "");
            sql += string.Format(" DS_RESPONSAVEL_EMAIL = '{0}', ", !string.IsNullOrEmpty(EstruturaOrganizacional.dsResponsavelEmail) ? EstruturaOrganizacional.dsResponsavelEmail.Replace("\"","").Replace("'","") : "");
            // A year of 0 becomes SQL null, the same rule Inserir uses.
            sql += EstruturaOrganizacional.AnoVigencia != 0 ? string.Format(" ANO_UNIDADEGESTORA = '{0}', ", EstruturaOrganizacional.AnoVigencia) : " ANO_UNIDADEGESTORA = null, ";
            if (EstruturaOrganizacional.idUnidadeGestora.HasValue)
            {
                sql += string.Format(" CODIGO_UNIDADEGESTORA = '{0}', ", EstruturaOrganizacional.idUnidadeGestora);
            }
            else
            {
                sql += " CODIGO_UNIDADEGESTORA = null, ";
            }
            sql += EstruturaOrganizacional.idEntidade != 0 ? string.Format(" ENTIDADE_UNIDADEGESTORA = '{0}', ", EstruturaOrganizacional.idEntidade) : " ENTIDADE_UNIDADEGESTORA = null, ";
            // This is the last assignment, so it has no trailing comma before WHERE. true becomes
            // 1.
            sql += string.Format(" NR_SIC = '{0}' ", EstruturaOrganizacional.nrSIC != false? 1 : 0 );
            // If no row has this key, the UPDATE changes nothing and no error is raised here.
            sql += string.Format(" WHERE ID_ESTRUTURA_ORGANIZACIONAL = '{0}' ", EstruturaOrganizacional.idEstruturaOrganizacional);
            Conexao = new Contexto();
            try
            {
                Conexao.Executa(sql);
            }
            finally
            {
                Conexao.Dispose();
            }
           
        }

        //VERIFICO E INSERI OU ALTERO
        public void Salvar(Entidade Entidade)
        {
            // A positive key means an existing row, so it is updated. A key of 0 or below, as on a
            // new Entidade, inserts a new row instead.
            if (Entidade.idEstruturaOrganizacional > 0)
            {
                Alterar(Entidade);
            }
            else
            {
                Inserir(Entidade);
            }
        }

        //EXCLUIR O REGISTRO DO BANCO DE DADOS
        public void Excluir(string IdEntidade)
        {
            // The Contexto is created before the id is parsed. A non-numeric id throws
            // FormatException inside the try, and the finally still disposes the connection.
            Conexao = new Contexto();
            try
            {
                // The parsed integer is written without quotes, so only digits reach the SQL.
                string sql = string.Format("DELETE FROM ESTRUTURA_ORGANIZACIONAL WHERE ID_ESTRUTURA_ORGANIZACIONAL = {0} ", int.Parse(IdEntidade));
                Conexao.Executa(sql);
            }
            finally
            {
                Conexao.Dispose();
            }
            
        }

        //BUSCA EM LISTA POR TODOS OS REGISTROS 
        public IEnumerable<Entidade> ListarTodos()
        {
            Conexao = new Contexto();
            try
            {
                // The self-join pairs each row p with every row f whose parent is p. VINCULO is
                // 'true' when p has at least one child. DISTINCT collapses the repeated parent
                // rows, so a row with three children appears once. A row with no children appears
                // once with VINCULO 'false'.
                var sql = string.Format(@"SELECT DISTINCT p.*,
                                    CASE WHEN f.ID_ENTIDADE_PAI IS NULL THEN 'false' ELSE 'true' END as VINCULO 
                                    FROM ESTRUTURA_ORGANIZACIONAL p
                                    LEFT JOIN ESTRUTURA_ORGANIZACIONAL f ON
                                    p.ID_ESTRUTURA_ORGANIZACIONAL = f.ID_ENTIDADE_PAI");

                SqlDataReader reader = Conexao.ExecutaDr(sql);

                // The mapper reads every row into a list before the finally disposes the
                // connection; returning a lazily read sequence here would leave it reading from a
                // closed connection.
                return ListaEstruturaOrganizacional(reader);
            }
            finally
            {
                Conexao.Dispose();
            }
        }

        //BUSCA POR CHAVE PRIMARIA
        public Entidade ListarPorId(string id)
        {
            Conexao = new Contexto();
            try
            {
                // Same self-join as ListarTodos, limited by the WHERE to one key. id must parse as
                // an integer or FormatException is thrown before the query runs.
                string sql = string.Format(@"SELECT DISTINCT p.*,
                                               CASE WHEN f.ID_ENTIDADE_PAI IS NULL THEN 'false' ELSE 'true' END as VINCULO 
                                               FROM ESTRUTURA_ORGANIZACIONAL p
                                               LEFT JOIN ESTRUTURA_ORGANIZACIONAL f ON

                                               p.ID_ESTRUTURA_ORGANIZACIONAL = f.ID_ENTIDADE_PAI WHERE p.ID_ESTRUTURA_ORGANIZACIONAL = {0}", int.Parse(id));
                
                SqlDataReader reader = Conexao.ExecutaDr(sql);

                // Returns null when no row has this key. DISTINCT ensures at most one row even
                // when the entity has several children.
                return ListaEstruturaOrganizacional(reader).FirstOrDefault();
            }
            finally
            {
                Conexao.Dispose();
            }
        }

        //NÃO IMPLEMENTADO
        public IEnumerable<Entidade> ListarTodosCombo()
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
    }
}
