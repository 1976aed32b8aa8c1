/*
 * Stores and reads frequently asked question rows in the SQL Server table PERGUNTAS_FREQUENTES
 * through a Contexto helper that runs command text. Each public method puts a new Contexto into
 * the shared Conexao field, runs statements built by string formatting, and disposes that Contexto
 * in a finally block. Salvar chooses between update and insert by ID, and Excluir and ListarPorId
 * parse the ID text to an int before building SQL. ListarTodos seeds eight default rows when the
 * table is empty and maps every result set through TransformaEmListaDePerguntas.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace Torravo.TB.Negocio.Repositorio
{
    public class PerguntasRepositorioADO : IRepositorio<Perguntas>
    {
        /// <summary>
        /// Holds the Contexto of the call in progress; each method assigns a new one and disposes
        /// it in finally, so no connection carries over between calls.
        /// </summary>
        Contexto Conexao;
     

        #region Metodos da Consulta

        /// <summary>
        /// Reads every remaining row and converts each column from its string form: the ID and
        /// order through int parsing, visibility through Convert.ToBoolean, which accepts the text
        /// True or False that a bit value gives. A NULL column turns into an empty string, which
        /// makes either int parse throw.
        /// </summary>
        private List<Perguntas> TransformaEmListaDePerguntas(SqlDataReader reader)
        {
            List<Perguntas> perguntas = new List<Perguntas>();

            while (reader.Read())
            {

                Perguntas pergunta = new Perguntas
                {
                    PerguntaID = int.Parse(reader["ID_PERGUNTAS_FREQUENTES"].ToString()),
                    descricaoPergunta = reader["DS_PERGUNTA"].ToString(),
                    descricaoResposta = reader["DS_RESPOSTA"].ToString(),
                    inPerguntaPadrao = reader["IN_PERGUNTA_PADRAO"].ToString(),
                    inVisivelPortal = Convert.ToBoolean(reader["IN_VISIVEL_PORTAL"].ToString()),
                    inOrdemExibicao = Int32.Parse(reader["IN_ORDEM_EXIBICAO"].ToString()),

                };
                perguntas.Add(pergunta);
            }
            // Closes the reader after the loop, so callers get a fully built list and never touch
            // the reader again.
            reader.Close();
            return perguntas;
        }

        /// <summary>
        /// Builds one batch of eight INSERT statements joined with no separator, which T-SQL runs
        /// as consecutive statements, and sends it in a single Executa call. Every row gets
        /// IN_PERGUNTA_PADRAO 'S', IN_VISIVEL_PORTAL 1 and IN_ORDEM_EXIBICAO 1 to 8, so ListarTodos
        /// returns them in this order and Excluir cannot remove them.
        /// </summary>
        private void InserirPerguntasPadroes()
        {
            string comando = ""; 
            comando = "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual o objetivo da Transparência Ativa?'" +
                                                                ",'Demonstrar, sem qualquer tipo de requerimento, informações de interesse geral dos órgãos e entidades do setor público através de meios de comunicação de amplo acesso como a Internet, promovendo a participação dos cidadãos no acompanhamento da gestão.','S',1, 1)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Existe restrição de acesso ao portal?'," +
                                                                    "'Não. As informações disponibilizadas no portal podem ser acessadas por qualquer cidadão, assim como sua impressão e armazenamento para análise em outros aplicativos.','S',1, 2)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual a fundamentação legal?'," +
                                                                    "'A transparência do portal está amparada na Lei Complementar 131, promulgada em 27 de maio de 2009. Ela modificou a redação dada na Lei de Responsabilidade Fiscal determinando a divulgação, em tempo real, de informações da execução orçamentária e financeira nas três esferas (União, Estados e Município) e nos três poderes (Executivo, Legislativo e Judiciário).','S',1, 3)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Que informações são disponibilizadas para consulta?'," +
                                                                    "'Conforme a Lei Complementar 131/2009, o portal disponibiliza as seguintes informações: <br /><br />Referente as receitas: lançamento e recebimento de toda a receita das unidades gestoras, inclusive no que se refere a recursos extraordinários. <br /><br />Referente as despesas: todos os atos praticados pelas unidades gestoras no decorrer da execução da despesa, no momento de sua realização com, no mínimo, número do processo correspondente, bem fornecido ou serviço prestado, pessoa física ou jurídica beneficiária do pagamento e procedimento licitatório realizado (quando for o caso).','S',1, 4)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Existem informações adicionais?'," +
                                                               "'Sim. Para melhorar o entendimento dos dados exigidos pela Lei Complementar 131/2009. O portal exibe informações complementares de processos licitatórios homologados, instrumentos contratuais celebrados, transferências financeiras entre entidades da mesma esfera de governo, valores da folha de pagamento e relação dos servidores.','S',1, 5)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual a origem dos dados?','A informação disponibilizada no portal tem origem nos Sistemas de Gestão Financeira, Tributária, Pessoal e Compras da entidade.','S',1, 6)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Com que frequência ocorre a atualização dos dados?'," +
                                                                    "'O processo de atualização ocorre diariamente e, de acordo com o decreto 7.185/2010, a divulgação em tempo real se refere a divulgação das informações em meio eletrônico de amplo acesso até o primeiro dia útil subsequente a data do registro contábil no Sistema de Gestão da Entidade.','S',1, 7)";

            comando = comando + "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Posso fazer a busca de uma informação específica?'," +
                                                                    "'Sim, através do recurso de pesquisa disponível em todo o portal e nos filtros localizados em cada uma das consultas existentes.','S',1, 8)";

            // Overwrites Conexao, which is why ListarTodos disposes its own Contexto before
            // calling this method.
            Conexao = new Contexto();
            try
            {
                Conexao.Executa(comando);
            }
            finally
            {
                Conexao.Dispose();

            }

           

        }

        /// <summary>
        /// Doubles single quotes so the text stays inside a quoted SQL literal; for example, d'água
        /// becomes d''água. Null stays null, and string.Format then writes it as nothing, giving
        /// ''.
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }


        #endregion

        #region Metodos de manipulação

        /// <summary>
        /// The ID is left to the database. IN_PERGUNTA_PADRAO is always written as 'N' whatever the
        /// object holds, so questions added here remain deletable by Excluir.
        /// </summary>
        private void Inserir(Perguntas Pergunta)
        {
            string comando = "";
            comando = "INSERT INTO PERGUNTAS_FREQUENTES (DS_PERGUNTA, DS_RESPOSTA, IN_PERGUNTA_PADRAO, IN_VISIVEL_PORTAL, IN_ORDEM_EXIBICAO) ";
            comando += string.Format(" VALUES ('{0}', ", EscaparTexto(Pergunta.descricaoPergunta));
            comando += string.Format(" '{0}', ", EscaparTexto(Pergunta.descricaoResposta));
            comando += " 'N', ";
            // The bool is written as the quoted text True or False. This depends on the column
            // converting that text, and it is the same form TransformaEmListaDePerguntas reads
            // back.
            comando += string.Format(" '{0}', ", Pergunta.inVisivelPortal);
            comando += string.Format(" '{0}') ", Pergunta.inOrdemExibicao);

            Conexao = new Contexto();
            try
            {
                Conexao.Executa(comando);
            }
            finally
            {
                Conexao.Dispose();

            }

        }

        /// <summary>
        /// Rewrites every column, including IN_PERGUNTA_PADRAO taken from the object, so a row
        /// keeps its 'S' or 'N' flag only if the caller leaves that property as it was loaded.
        /// Numeric values go in quoted and rely on SQL Server's implicit conversion.
        /// </summary>
        private void Alterar(Perguntas Pergunta)
        {
            string comando = "";
            comando = " UPDATE PERGUNTAS_FREQUENTES SET ";
            comando += string.Format(" DS_PERGUNTA = '{0}', ", EscaparTexto(Pergunta.descricaoPergunta));
            comando += string.Format(" DS_RESPOSTA = '{0}', ", EscaparTexto(Pergunta.descricaoResposta));
            comando += string.Format(" IN_PERGUNTA_PADRAO = '{0}', ", EscaparTexto(Pergunta.inPerguntaPadrao));
            comando += string.Format(" IN_VISIVEL_PORTAL = '{0}', ", Pergunta.inVisivelPortal);
            comando += string.Format(" IN_ORDEM_EXIBICAO = '{0}' ", Pergunta.inOrdemExibicao);
            // When no row has this ID, the UPDATE affects zero rows, and nothing in this method
            // reports it.
            comando += string.Format(" WHERE ID_PERGUNTAS_FREQUENTES = '{0}'", Pergunta.PerguntaID);

            Conexao = new Contexto();
            try
            {
                Conexao.Executa(comando);
            }
            finally
            {
                Conexao.Dispose();

            }

        }

        /// <summary>
        /// An ID above zero means an existing row; for example, 5 produces UPDATE ... WHERE
        /// ID_PERGUNTAS_FREQUENTES = '5'. Zero or a negative ID, such as on a newly constructed
        /// object, goes to Inserir.
        /// </summary>
        public void Salvar(Perguntas pergunta)
        {
            if (pergunta.PerguntaID > 0)
            {
                Alterar(pergunta);
            }
            else
            {
                Inserir(pergunta);
            }

        }

        /// <summary>
        /// Text that is not an integer, such as "abc" or an empty string, returns without touching
        /// the database. Only the parsed int is formatted into the SQL, so the condition holds
        /// digits and an optional sign.
        /// </summary>
        public void Excluir(string IdPergunta)
        {
            int idNumerico;
            if (!int.TryParse(IdPergunta, out idNumerico))
            {
                return;
            }

            Conexao = new Contexto();
            try
            {
                // The extra condition keeps seeded defaults in place. Passing the ID of a default
                // row deletes nothing and raises no error here.
                var sqlDelete = string.Format("DELETE FROM PERGUNTAS_FREQUENTES WHERE ID_PERGUNTAS_FREQUENTES = {0} AND IN_PERGUNTA_PADRAO <> 'S' ", idNumerico);
                Conexao.Executa(sqlDelete);
            }
            finally
            {
                Conexao.Dispose();

            }

        }
        #endregion

        #region Metodos de Pesquisa

        /// <summary>
        /// Returns all rows ordered by IN_ORDEM_EXIBICAO. An empty table triggers seeding, so the
        /// first call on it returns the eight defaults. Since Excluir never removes defaults,
        /// seeding happens again only if rows are deleted by other means.
        /// </summary>
        public IEnumerable<Perguntas> ListarTodos()
        {
            Conexao = new Contexto();
            try
            {
                var script = "SELECT * FROM PERGUNTAS_FREQUENTES ORDER BY IN_ORDEM_EXIBICAO";
                var dr = Conexao.ExecutaDr(script);
                if (!dr.HasRows)
                {
                    // Seeding replaces the field's Contexto, so this one is released first.
                    Conexao.Dispose();
                    this.InserirPerguntasPadroes();
                    // Re-runs the same query on a new Contexto, because the first reader returned
                    // no rows and cannot be read again. The finally block disposes it.
                    Conexao = new Contexto();
                    dr = Conexao.ExecutaDr(script);
                }
                // The list is built inside the try, before finally disposes the Contexto, because
                // a SqlDataReader needs its connection open while rows are read.
                return this.TransformaEmListaDePerguntas(dr);
            }
            finally
            {
                Conexao.Dispose();

            }

        }

        /// <summary>
        /// Returns null both for a non-numeric ID and for an ID with no matching row, the second
        /// case through FirstOrDefault on an empty list.
        /// </summary>
        public Perguntas ListarPorId(string id)
        {
            int idNumerico;
            if (!int.TryParse(id, out idNumerico))
            {
                return null;
            }

            Conexao = new Contexto();
            try
            {
                var script = string.Format(" SELECT * FROM PERGUNTAS_FREQUENTES WHERE  ID_PERGUNTAS_FREQUENTES = {0} ", idNumerico);
                var dr = Conexao.ExecutaDr(script);
                return this.TransformaEmListaDePerguntas(dr).FirstOrDefault();
            }
            finally
            {
                Conexao.Dispose();

            }
        }

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }


        public IEnumerable<Perguntas> ListarTodosCombo()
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
