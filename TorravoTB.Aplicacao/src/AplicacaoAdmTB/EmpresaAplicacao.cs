/*
 * Writes the default reference data of a SQL Server database and adds rows that older databases
 * lack: document areas, themes, report descriptions, FAQ entries, favourite menu links and portal
 * parameters. It also forwards Empresa record operations to an injected repository. ListaEmpresa
 * drives the seeding. It reads NmPrefeitura through one Contexto, then calls InsereDadosArquivos,
 * which opens a second Contexto and takes one of two paths. On an empty ARQUIVOS_AREAS it sends
 * the full default set and returns. Otherwise it runs a chain of count-then-insert or update
 * steps, one of which calls loadArquivoXML when PAR_FOL_PAG_GES_PES is empty. Every branch is
 * decided by a row count from RetornaQuantidade, and every write is a literal SQL string passed to
 * Executa. The Conexao field is shared between ListaEmpresa and loadArquivoXML.
 */
namespace Torravo.TB.AplicacaoAdmTB {
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
	using System.Collections;
    using Torravo.TB.Modelo.Contrato;
    using Torravo.TB.Modelo.Dominio;
    using Torravo.TB.Negocio.Conexao;
    using Torravo.TB.Negocio.Repositorio;
	using Torravo.TB.RepositorioADOAdmTB;
	using System.Resources;

	/// <summary>
	/// EmpresaAplicacao
	/// </summary>
    public class EmpresaAplicacao 
    {
		/// <summary>
		/// ListaEmpresa and loadArquivoXML each assign a fresh Contexto to this field inside a
		/// using block. Once either method returns, the field still references a disposed Contexto,
		/// so it has no meaning outside those blocks. The field is not readonly, which is what lets
		/// loadArquivoXML replace it while ListaEmpresa's block is still open.
		/// </summary>
		private Contexto Conexao;

		/// <summary>
		/// Assigned once in the constructor and never reassigned. The constructor does not check
		/// the argument for null, so a null repository only shows up as a NullReferenceException
		/// when one of the record methods first uses it.
		/// </summary>
		private readonly IRepositorio<Empresa> repositorio;

		/// <summary>
		/// EmpresaAplicacao
		/// </summary>
		/// <param name="repo">IRepositorio<Empresa></param>
		public EmpresaAplicacao(IRepositorio<Empresa> repo)
		{
			// All record operations delegate to this repository. Only the seeding code talks to
			// Contexto directly.
			this.repositorio = repo;
		}

		/// <summary>
		/// ListaEmpresa
		/// </summary>
		/// <returns>string</returns>
		public string  ListaEmpresa(){
			// NmPrefeitura is read before seeding starts, because loadArquivoXML (called by
			// InsereDadosArquivos) assigns a new Contexto to the same Conexao field.
			string sRetorno = string.Empty;
			// C# keeps the object created in a using header in a hidden variable and disposes that
			// object when the block ends. The context opened here is therefore the one disposed,
			// even after loadArquivoXML has stored a different Contexto in Conexao.
			using (Conexao = new Contexto()){
                // There is no WHERE clause, so the query covers every row of Parametros.
                // RetornaDescricao decides which value comes back when the table has several rows
                // or none.
                string sQuery = "SELECT NmPrefeitura FROM Parametros " ; 
		        // Only this read uses the outer context. InsereDadosArquivos opens its own
		        // Contexto, and loadArquivoXML can open a third, so up to three contexts are open
		        // at once while seeding runs.
		        sRetorno = Conexao.RetornaDescricao(sQuery);
				// Seeding and upgrade checks run on every call, so each of them has to be safe to
				// repeat against a database that is already populated.
				InsereDadosArquivos();
			}
			// The caller gets whatever RetornaDescricao returned before seeding began. If any
			// seeding statement throws, the exception leaves the using block, the outer context is
			// disposed, and nothing is returned.
			return sRetorno;
		}
			/// <summary>
			/// loadArquivoXML
			/// </summary>
			/// <returns>string</returns>
		public string loadArquivoXML()
		{
			// No row is written unless gravaParametrosFolha returns true. The method returns
			// "Sucesso" in every case, so the caller cannot tell whether a row was inserted.
			if (new ParametrosPortalRepositorioADO().gravaParametrosFolha())
			{
				// The repository object in the condition above is created for this one call and
				// not kept. Nothing in this method checks whether PARAMETRIZACOES_PORTAL already
				// holds a row, so whether a later call can add a second row depends on
				// gravaParametrosFolha and on any table constraints.
				string sSql = "";
				// The 14 values below must stay in the same order as these 14 columns. Adding or
				// moving a column means changing both lists together.
				sSql = "INSERT INTO PARAMETRIZACOES_PORTAL ( DS_ENDERECO_ELETRONICO_PORTAL, I_ITEMPATRIMONIAL, " +
					" I_BENSPATRIMONIAIS, I_FROTA_TIPO_VEICULOS, I_FROTA_SITUACAO_OPERACIONAL, " +
					" I_FROTA_EXIBIR_DESPESAS, NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD, DS_PEDIDO_INFORMACAO, " +
					" DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO, DS_TITULO_GUIA_PORTAL, DS_DADOSABERTOSLINK, B_QUADRO_VAGAS_DETALHES, B_REC_INF_CONSOL, DS_INSTANCIA ) VALUES (";
				// Every value is written as a quoted string literal, numbers included, so SQL
				// Server converts '0' and '1' to each column's own type. For example,
				// NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD receives '0'.
				sSql += string.Format(" '{0}', ", String.Empty);
				// Second value, for I_ITEMPATRIMONIAL. The integer 1 is formatted as the digit
				// inside quotes, giving '1'.
				sSql += string.Format(" '{0}', ", 1);
				// Third value, '1', for I_BENSPATRIMONIAIS.
				sSql += string.Format(" '{0}', ", 1);
				// Fourth value, '1', for I_FROTA_TIPO_VEICULOS.
				sSql += string.Format(" '{0}', ", 1);
				// Fifth value, '1', for I_FROTA_SITUACAO_OPERACIONAL.
				sSql += string.Format(" '{0}', ", 1);
				// Sixth value, '1', for I_FROTA_EXIBIR_DESPESAS.
				sSql += string.Format(" '{0}', ", 1);
				// Seventh value, the upload size column named in the comment above.
				sSql += string.Format(" '{0}', ", 0);
				// Eighth value, for DS_PEDIDO_INFORMACAO. String.Empty formats to nothing between
				// the quotes, so the column receives an empty string rather than NULL.
				sSql += string.Format(" '{0}', ", String.Empty);
				// Ninth value, an empty string for DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO.
				sSql += string.Format(" '{0}', ", String.Empty);
				// Tenth value, for DS_TITULO_GUIA_PORTAL. The text goes between the quotes
				// unescaped, so a replacement title containing an apostrophe would end the literal
				// early. The literal has no N prefix, so SQL Server reads it as non-Unicode text
				// in the database code page.
				sSql += string.Format(" '{0}', ", "TransparênciaBR");
				// Eleventh value, an empty DS_DADOSABERTOSLINK.
				sSql += string.Format(" '{0}', ", string.Empty);
				// Twelfth value, '0' for B_QUADRO_VAGAS_DETALHES.
				sSql += string.Format(" '{0}', ", 0);
				// Thirteenth value, '0' for B_REC_INF_CONSOL. DS_INSTANCIA follows as the
				// fourteenth and last.
				sSql += string.Format(" '{0}', ", 0);
				// This is the only value without a trailing comma, because the closing parenthesis
				// comes next.
				sSql += string.Format(" '{0}' ", 0);
				// Closes the VALUES list opened at the end of the INSERT header. With all fourteen
				// values in place, the statement reads VALUES ( '', '1', '1', '1', '1', '1', '0',
				// '', '', 'TransparênciaBR', '', '0', '0', '0' ).
				sSql += " ) ";
				// This assigns to the shared Conexao field, not to a local. When the call comes
				// from ListaEmpresa, the field stops pointing at ListaEmpresa's context, and once
				// this block ends it points at a disposed one.
				using(Conexao = new Contexto())
				{
					// Sends the single INSERT built above. If it throws, the exception reaches the
					// caller after this context is disposed, and "Sucesso" is not returned.
					Conexao.Executa(sSql);
				}
			}
			// InsereDadosArquivos ignores this return value, so the string matters only to other
			// callers.
			return "Sucesso";

		}

		/// <summary>
		/// InsereDadosArquivos
		/// </summary>
		private void InsereDadosArquivos()
		{
			// Every check and insert below runs on this one context, which the using closes.
			using (var contexto = new Contexto()){
			// This branch is chosen by ARQUIVOS_AREAS alone. A database whose areas table is empty
			// while the other tables already hold rows also takes the fresh-seed path, and its
			// inserts into those tables then run against the existing rows.
			string sQuery = "SELECT * FROM ARQUIVOS_AREAS";
			// An empty ARQUIVOS_AREAS table is treated as a fresh database. In that case the full
			// default set is inserted and the method returns early, skipping the upgrade checks
			// further down.
			if(contexto.RetornaQuantidade(sQuery) == 0)
			{
                    // All the statements are appended into one batch without separators. T-SQL
                    // accepts consecutive statements, so the whole string is sent as a single
                    // command.
                    sQuery = "INSERT INTO [dbo].[ARQUIVOS_AREAS] (ID_AREA,DS_AREA) VALUES (1, 'Gestão de Pessoal') ";
					// Area 2 receives the Contas Públicas (Administração Geral), Licitações,
					// Contratos and Convênios themes below.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_AREAS] (ID_AREA,DS_AREA) VALUES (2, 'Administração Geral') ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_AREAS] (ID_AREA,DS_AREA) VALUES (3, 'Arrecadação') ";
					// Area 4 receives most default themes: Planejamento/Orçamento, Contas Públicas
					// (Financeira), both LRF themes, Anexos da Lei 4.320/64, the
					// access-to-information, accountability and internal audit themes, and later
					// theme 700.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_AREAS] (ID_AREA,DS_AREA) VALUES (4, 'Financeira') ";
					// Area 0 is 'Outros'. The 'Outros' theme and the Calamidade Pública theme
					// (500) both point to this area.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_AREAS] (ID_AREA,DS_AREA) VALUES (0, 'Outros') ";

					// ID_TEMA is not given here, so the database assigns it. The reports below use
					// ID_TEMA 1 to 6, which relies on these themes receiving 1, 2, 3… in insert
					// order on an empty table.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (1, 4, 'Planejamento/Orçamento', 'Publicações referentes ao Plano Plurianual (PPA), Lei de Diretrizes Orçamentárias (LDO), Lei Orçamentária Anual (LOA) e outros documentos que abrangem os processos de planejamento e orçamento da entidade.', 1, 'S') ";
					// Expected to receive ID_TEMA 2. The eight area-4 reports titled Inciso, plus
					// the payment order and bank balance reports, reference that value.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (2, 4, 'Contas Públicas (Financeira)', 'Publicações referentes ao acompanhamento dos recursos arrecadados/recebidos, compras efetuadas, planejamento e execução dos orçamentos conforme a Lei 9.755/98.', 1, 'S') ";
					// Expected to receive ID_TEMA 3. Its area is 2, which matches the three area-2
					// reports (Contratos, Aditivos, Compras) inserted later with ID_TEMA 3. Each
					// report's ID_AREA has to equal the area of the theme it points to.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (3, 2, 'Contas Públicas (Administração Geral)', 'Publicações referentes ao acompanhamento dos recursos arrecadados/recebidos, compras efetuadas, planejamento e execução dos orçamentos conforme a Lei 9.755/98.', 1, 'S') ";
					// Expected to receive ID_TEMA 4, the theme that the seven RGF annex reports
					// reference.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (4, 4, 'Lei de Responsabilidade Fiscal (LRF) – Relatórios de Gestão Fiscal (RGF)', 'Publicações que tem por objetivo demonstrar o equilíbrio das contas através do cumprimento de metas para receitas e despesas, bem como o respeito aos limites da geração de despesas com pessoal, seguridade, dívida, entre outros.', 1, 'S') ";
					// Expected to receive ID_TEMA 5, referenced by the fourteen RREO annex
					// reports.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (5, 4, 'Lei de Responsabilidade Fiscal (LRF) – Relatórios Resumidos da Execução Orçamentária (RREO)', 'Publicações que tem por objetivo acompanhar e analisar o desempenho da execução orçamentária evidenciando, por exemplo, a arrecadação das receitas e a execução das despesas em diversas áreas como saúde, educação e previdência.', 1, 'S') ";
					// Expected to receive ID_TEMA 6, referenced by the nineteen Lei 4.320/64
					// reports.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (6, 4, 'Anexos da Lei 4.320/64', 'Publicações que tem por objetivo demonstrar os principais instrumentos utilizados pela administração pública nas atividades de elaboração e controle do orçamento.', 1, 'S') ";
					// No report row in this batch references the themes with menu codes 7 to 14.
					// Only themes 1 to 6 receive reports.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (7, 2, 'Licitações', 'Publicações referentes aos processos licitatórios.', 1, 'S') ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (8, 2, 'Contratos', 'Publicações referentes aos contratos da administração.', 1, 'S') ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (9, 2, 'Convênios', 'Publicações referentes aos convênios da administração.', 1, 'S') ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (10, 1, 'Gestão Pessoal', 'Publicações referentes a Gestão de Pessoas.', 1, 'S') ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (11, 0, 'Outros', 'Outras publicações em geral.', 1, 'S') ";
					// Menu code 12 is what the upgrade check computes for this theme on a database
					// whose highest code is 11, so fresh and upgraded databases end up with the
					// same code.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (12, 4, 'Acompanhamento da Lei de Acesso à Informação', 'Estatísticas e dados gerais referentes ao acompanhamento da Lei de Acesso à Informação.', 1, 'S') ";
					// The spaces inside the parentheses are part of the name that the later lookup
					// compares against. Menu code 13 matches what that lookup's insert computes
					// right after the previous theme has received 12.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (13, 4, 'Relatórios de Gestão ( Prestação de Contas )', 'Relatórios ou pareceres de Prestação de Contas encaminhados ou recebidos das entidades de controle.', 1, 'S') ";
					// No upgrade check below looks for this theme, so only the fresh-seed branch
					// adds it.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (14, 4, 'Auditorias e Inspeções do Controle Interno', 'Auditorias e Inspeções do Controle Interno', 1, 'S') ";

					// Each report row is keyed by (ID_AREA, ID_TEMA, ID_RELATORIO). ID_RELATORIO
					// restarts at 1 within each theme. For example, theme 6 numbers its reports 1
					// to 19.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA], [ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Theme 1 reports start here and run to ID_RELATORIO 25, and report 26 is
					// appended after the theme 2 block. Every seeded report is written with
					// IN_RELATORIO_PADRAO = 1.
					sQuery += "VALUES (4, 1 ,1 ,'Demonstrativo das Estimativa das Receitas' ,'Apresenta os valores previstos das receitas para executar as metas das ações dos programas de governo para os quatro anos de vigência do PPA.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,2 ,'Metas das ações dos programas de governo' ,'Apresenta os valores financeiros das metas das ações dos programas de governo para os quatro anos de vigência do PPA.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,3 ,'Demonstrativo de Riscos Fiscais' ,'Lista os riscos que podem afetar de forma negativa as contas e quais providências serão adotadas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Reports 4 to 12 of theme 1 follow the numbering of the LDO annexes, so
					// reports 9 and 10 both carry 'Anexo VI' with different descriptions. The
					// numeric key, not the title, tells them apart.
					sQuery += "VALUES (4, 1 ,4 ,'Anexo I – Metas Anuais' ,'Demonstra as perspectivas quanto a arrecadação, despesa, resultado primário, nominal e o montante da dívida para o exercício a que se refere o relatório e os dois anos seguintes.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,5 ,'Anexo II – Avaliação do Cumprimento das Metas Fiscais do Exercício Anterior' ,'Apresenta um comparativo entre os valores que foram fixados e os resultados alcançados no exercício anterior ao ano de referência da Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,6 ,'Anexo III – Metas Fiscais Atuais Comparadas as Fixadas nos Três Exercícios Anteriores' ,'Permite uma análise da política fiscal no médio/longo prazo demonstrando as informações dos três exercícios anteriores e posteriores ao ano de referência da Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,7 ,'Anexo IV – Evolução do Patrimônio Líquido' ,'Demonstra a evolução nos últimos três exercícios ao ano de referência da Lei de Diretrizes Orçamentárias (LDO) dos bens e direitos adquiridos, formados, produzidos, recebidos, utilizados ou mantidos pelas entidades do setor público.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,8 ,'Anexo V – Origem e Aplicação dos Recursos Obtidos com Alienação de Ativos' ,'Apresenta como foram arrecadados e utilizados os valores provenientes da transferência a terceiros dos recursos controlados pela entidade.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,9 ,'Anexo VI – Avaliação da Situação Financeira do RPPS' ,'Mostra o equilíbrio entre receitas e despesas dos três exercícios anteriores ao ano de referência da Lei de Diretrizes Orçamentárias (LDO) usados para manutenção do Regime Próprio de Previdência dos Servidores.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,10 ,'Anexo VI – Avaliação da Situação Atuarial do RPPS' ,'Apresenta uma projeção de, pelo menos, 75 (setenta e cinco) anos das receitas e despesas previdenciárias tendo como base o exercício anterior ao ano de referência da Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA], [ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,11 ,'Anexo VII – Estimativa e Compensação da Renúncia de Receita' ,'Demonstra os incentivos fiscais que serão concedidos para os dois exercícios seguintes ao ano de referência da Lei de Diretrizes Orçamentárias (LDO), bem como as medidas que vão garantir a compensação com a perda desses recursos.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,12 ,'Anexo VIII – Margem de Expansão das Despesas Obrigatórias de Caráter Continuado' ,'Permite acompanhar os valores previstos para novas despesas que tenham duração superior a dois exercícios e quais receitas e/ou despesas serão ajustadas para garantir a cobertura desses compromissos.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Reports 13 to 25 carry the same objective texts that the UPDATE statements
					// at the end of InsereDadosArquivos write for ID_RELATORIOS_ESPECIFICOS 13 to
					// 25. Those updates filter on ID_RELATORIOS_ESPECIFICOS, not on ID_RELATORIO,
					// and a text edited here is not carried into them.
					sQuery += "VALUES (4, 1 ,13 ,'Relação de Tabelas do PPA', 'Apresentar a relação de programas de governo, ações e produtos cadastrados para o PPA atual.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,14 ,'Classificação dos Programadores por Macroobjetivo' , 'Apresentar os valores de metas físicas e fiscais para o plano plurianual, exibindo todos os programas vinculados ao um mesmo macroobjetivo.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,15 ,'Proposta de Programa – Identificação de Programa' , 'Apresentar os programas de governo de forma que as informações contidas neles evidencie seus objetivos.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,16 ,'Proposta de Programa – Identificação de ações' , 'Apresentar os programas de governo evidenciando suas ações de governo.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,17 ,'Programas Validados por Macroobjetivos' ,'Apresentar programas cujo os macroobjetivos estejam vinculados eles no PPA atual.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,18 ,'Ações Validadas' , 'Apresentar ações vinculadas à programas no PPA atual.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,19 ,'Macroobjetivo Completo' , 'Apresentar em forma de relatório a descrição do macroobjetivo selecionado.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,20 ,'Comparativo de Receitas – Previsto X Realizado' , 'Apresentar os valores para comparativo entre os valores previstos para receita orçamentária e a execução atual.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,21 ,'Comparativo de Despesas – Previsto x Realizado' ,'Apresentar os valores para comparativo entre os valores previstos para despesa orçamentária e a execução atual.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,22 ,'Anexo I - Planejamento Orçamentário/Fontes de Financiamento dos Prog. Gover.' ,'Apresenta os valores previstos para arrecadação durante o PPA, diferenciando os recursos em administração direta e indireta.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,23 ,'Anexo II – Descrição dos Programas Governamentais/Metas/Custos' , 'Apresentar para cada programa a unidade responsável pelo seu acompanhamento, a especificação do seu objetivo, a justificativa para a sua implementação, as metas a serem atingidas e a estimativa do seu custo total em valores correntes.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,24 ,'Anexo III – Un . Exec. e Ações Voltadas ao Desenv. do Prog. Governamental' , 'Apresentar por unidade quais os programas pertencem a ela, especificando quais ações serão desenvolvidas.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 1 ,25 ,'Anexo IV – Estrutura de Órgãos, Unidades Orçamentarias e Executoras' , 'Apresentar qual a estrutura definida pela entidade demonstrando os órgãos, as unidades orçamentárias e eventuais unidades executoras para o PPA atual.', 1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// The theme 6 rows sit between report 25 and report 26 of theme 1. Their
					// position in the batch has no effect on the keys, because each row states its
					// own ID_AREA, ID_TEMA and ID_RELATORIO.
					sQuery += "VALUES (4, 6 ,1 ,'Anexo I – Demonstração Receita e Despesa' ,'Apresenta os valores previstos da receita e despesa do exercício de acordo com as categorias econômicas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,2 ,'Anexo II – Receita Segundo as Naturezas' ,'Apresenta os valores previstos da receita do exercício de acordo com a natureza da receita (sequência de códigos que mostra a forma com que o recurso será arrecadado).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,3 ,'Anexo II – Despesa Segundo as Naturezas' ,'Apresenta os valores previstos da despesa do exercício de acordo com a natureza da despesa (sequência de códigos que mostra a forma com que o recurso será gasto).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,4 ,'Anexo II – Demonstração da Despesa' ,'Apresenta os valores previstos da despesa do exercício distribuídos entre as unidades orçamentárias (estrutura responsável pela realização de ações de governo).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,5 ,'Anexo VI – Programa de Trabalho' ,'Apresenta os valores previstos da despesa do exercício distribuídos entre os programas de trabalho (conjunto de projetos e atividades a cargo de um órgão ou unidade orçamentária).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,6 ,'Anexo VII – Programa de Trabalho de Governo' ,'Apresenta os valores previstos da despesa do exercício distribuídos entre os programas (conjunto de ações para concretizar um objetivo de governo).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,7 ,'Anexo VIII – Demonstrativo da Despesa Conforme Vínculo' ,'Apresenta os valores previstos da despesa do exercício distribuídos entre os recursos ordinários (aplicação livre) e vinculada (aplicação específica definida em lei).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,8 ,'Anexo IX – Demonstrativo da Despesa por Funções' ,'Apresenta os valores previstos da despesa do exercício distribuídos entre as funções/subfunções (áreas de atuação do governo).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,9 ,'Anexo X – Comparativo da Receita' ,'Apresenta os valores previstos e arrecadados da receita.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,10 ,'Anexo XI – Comparativo da Despesa' ,'Apresenta os valores previstos e arrecadados da receita.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,11 ,'Anexo XII – Balanço Orçamentário' ,'Demonstra as receitas e despesas previstas frente ao que foi realizado.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,12 ,'Anexo XIII – Balanço Financeiro' ,'Permite acompanhar a movimentação financeira das entidades que é composta de: receitas/despesas orçamentárias, recebimentos/pagamentos extraorçamentários, transferências financeiras concedidas/recebidas e saldos em espécie do exercício anterior e para o exercício seguinte.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,13 ,'Anexo XIV – Balanço Patrimonial' ,'Demonstra de forma contábil a situação patrimonial da entidade.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,14 ,'Anexo XV – Demonstração das Variações Patrimoniais' ,'Apresenta as alterações no patrimônio (aumentativas ou diminutivas) que foram resultantes ou independentes da execução orçamentária.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,15 ,'Anexo XVI – Demonstração da Dívida Fundada' ,'Permite visualizar os compromissos com exigência superior a doze meses contraídos para atender desequilíbrio orçamentário ou financeiro de obras e serviços públicos.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,16 ,'Anexo XVII – Demonstração da Dívida Flutuante' ,'Apresenta valores referentes aos restos a pagar (excluído os serviços da dívida), os serviços da dívida a pagar, depósitos e débitos de tesouraria.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,17 ,'Anexo XVIII – Demonstração dos Fluxos de Caixa' ,'Permite analisar a capacidade da entidade gerar caixa e equivalentes de caixa e da utilização de recursos próprios e de terceiros em suas atividades.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,18 ,'Anexo XIV - Quadro do Superávit/Déficit Financeiro' ,'Apresenta o déficit ou superávit financeiro do exercício (atual e anterior) agrupado por fonte de recursos.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 6 ,19 ,'Anexo XIX - Demonstração das Mutações do Patrimônio Líquido' ,'Representa de forma sumária e coordenada, a movimentação ocorrida durante o exercício nas diversas contas do Patrimônio Líquido, isto é, Capital, Reservas de Capital, Reservas de Lucros, Reservas de Reavaliação, Ações em Tesouraria e Lucros ou Prejuízos Acumulados.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Theme 2 receives eight reports. The first six are titled by Inciso, and
					// numbers 7 and 8 are the payment-order and bank-balance listings.
					sQuery += "VALUES (4, 2 ,1 ,'Inciso I – Tributos Arrecadados' ,'Apresenta os valores dos tributos e contribuições arrecadadas pela entidade.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,2 ,'Inciso X – Orçamentos Anuais' ,'Apresenta os valores das receitas e despesas previstas para o exercício, sendo as receitas desdobradas por categoria econômica e as despesas por unidade orçamentária, função/subfunção, programa, fonte de recursos e grupo de despesa.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,3 ,'Inciso XII – Execução da Receita' ,'Apresenta os valores das receitas realizadas para o período desdobradas por categoria econômica.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,4 ,'Inciso XII – Execução da Despesa' ,'Apresenta os valores das despesas realizadas para o período por unidade orçamentária, função/subfunção, programa, fonte de recursos e grupo de despesa.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,5 ,'Inciso XIV – Balanço Orçamentário' ,'Apresenta os valores das receitas e despesas previstas e realizadas para o período, bem como seu percentual de realização.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,6 ,'Inciso XVI – Demonstrativo da Receita e Despesa' ,'Apresenta o resultado primário (apuração de todas as receitas e despesas), permitindo avaliar a necessidade de medidas adicionais para garantir o cumprimento das metas fiscais estabelecidas na Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,7 ,'Ordem Cronológica de Pagamentos','Previsão de Pagamentos de Empenhos Orçamentários',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 2 ,8 ,'Saldo de Bancos','Saldo de Bancos',1) ";
					// Report 26 of theme 1 is also added by the upgrade check below. That check
					// finds it already present on a fresh install.
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// The key (4, 1, 26) written here is exactly what the later existence check
					// filters on. That check's WHERE clause and these three values must stay in
					// step.
					sQuery += "VALUES (4, 1 ,26 ,'Relatório Comparativo das Peças de Planejamento','Este relatório tem a finalidade de efetuar um comparativo entre o planejamento efetuado e execução orçamentária das ações governamentais',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Area 2 with ID_TEMA 3 matches the area of Contas Públicas (Administração
					// Geral), the third auto-numbered theme above.
					sQuery += "VALUES (2, 3 ,1 ,'Inciso XX – Contratos' ,'Apresenta o resumo dos instrumentos contratuais.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (2, 3 ,2 ,'Inciso XX – Aditivos' ,'Apresenta o resumo dos aditivos contratuais.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (2, 3 ,3 ,'Inciso XXIV – Compras' ,'Apresenta a relação de compras efetuadas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// The leading spaces before VALUES have no effect on the statement. Theme 4
					// receives seven RGF annexes, ID_RELATORIO 1 to 7.
					sQuery += "  VALUES (4, 4 ,1 ,'Anexo I – Demonstrativo da Despesa com Pessoal' ,'Apresenta os gastos com pessoal de cada um dos Poderes e órgãos com autonomia administrativa, orçamentária e financeira, bem como o respeito aos limites definidos na Lei de Responsabilidade Fiscal (LRF).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,2 ,'Anexo II – Demonstrativo da Dívida Consolidada Líquida' ,'Apresenta o montante das obrigações financeiras assumidas por operações de dívida mobiliária, dívida contratual, precatórios e operações de crédito de curto prazo.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,3 ,'Anexo III – Demonstrativo das Garantias e Contragarantias de Valores' ,'Apresenta as garantias oferecidas a terceiros por ente da Federação e verifica os limites de que trata a Lei de Responsabilidade Fiscal (LRF), bem como as contragarantias vinculadas, decorrentes das operações de crédito internas e externas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,4 ,'Anexo IV – Demonstrativo das Operações de Crédito' ,'Apresenta toda e qualquer operação de crédito realizada pelos entes da Federação, independentemente de envolverem ou não o ingresso de receitas orçamentárias nos cofres públicos.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,5 ,'Anexo V – Demonstrativo da Disponibilidade de Caixa' ,'Apresenta informações sobre a disponibilidade de caixa bruta, as obrigações financeiras e a disponibilidade de caixa líquida para cada recurso vinculado, bem como dos não vinculados.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,6 ,'Anexo VI – Demonstrativo dos Restos a Pagar' ,'Apresenta a inscrição em Restos a Pagar das despesas liquidadas e não pagas, empenhadas e não liquidadas e não inscritas por falta de disponibilidade de caixa e cujos empenhos foram cancelados.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 4 ,7 ,'Anexo VII – Demonstrativo Simplificado' ,'Apresenta, de forma resumida, as informações dos outros demonstrativos de gestão fiscal.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					// Theme 5 receives fourteen RREO annexes, ID_RELATORIO 1 to 14. These are the
					// last report rows of the batch.
					sQuery += "VALUES (4, 5 ,1 ,'Anexo I – Balanço Orçamentário' ,'Apresenta as receitas e despesas previstas em confronto com as realizadas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,2 ,'Anexo II – Demonstrativo das Despesas por Função e Subfunção' ,'Apresenta as despesas realizadas do exercício distribuídos entre as funções/subfunções (áreas de atuação do governo).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,3 ,'Anexo III – Demonstrativo da Receita Corrente Líquida' ,'Apresenta o resultado do somatório de receitas e deduções especificadas na Lei de Responsabilidade Fiscal (LRF) no mês de referência do relatório, dos onze meses anteriores e a previsão de seu desempenho no exercício.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,4 ,'Anexo IV – Demonstrativo das Receitas e Despesas Previdenciárias do RPPS' ,'Apresenta os valores das receitas e despesas previdenciárias do Regime de Previdência.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,5 ,'Anexo V – Demonstrativo do Resultado Nominal' ,'Apresenta a evolução da dívida fiscal líquida que vai assegurar se a receita apurada pode ou não garantir o cumprimento das metas fiscais estabelecidas na Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,6 ,'Anexo VI – Demonstrativo do Resultado Primário (Estados, Distrito Federal e Municípios)' ,'Apresenta o resultado primário (apuração de todas as receitas e despesas), permitindo avaliar a necessidade de medidas adicionais para garantir o cumprimento das metas fiscais estabelecidas na Lei de Diretrizes Orçamentárias (LDO).',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,7 ,'Anexo VII – Demonstrativo dos Restos a Pagar por Poder e Órgão' ,'Apresenta informações sobre despesas empenhadas que não foram pagas até o dia 31 de dezembro de cada exercício financeiro.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,8 ,'Anexo VIII – Demonstrativo das Receitas e Despesas com Manutenção e Desenvolvimento do Ensino' ,'Apresenta o cumprimento dos limites mínimos de aplicação com Manutenção e Desenvolvimento do Ensino, do percentual da receita de impostos destinada ao Fundo de Manutenção e Desenvolvimento da Educação Básica e de Valorização dos Profissionais da Educação (FUNDEB) e do limite mínimo de aplicação dos recursos do FUNDEB na remuneração do magistério da educação básica.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += " VALUES (4, 5 ,9 ,'Anexo IX – Demonstrativo das Receitas de Operações de Crédito e Despesas de Capital' ,'Apresenta as receitas de operações de crédito comparadas com as despesas de capital líquidas.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,10 ,'Anexo X – Demonstrativo da Projeção Atuarial do RPPS' ,'Apresenta a projeção, ao longo de 75 (setenta e cinco) anos, das receitas e despesas previdenciárias, do resultado previdenciário e do saldo financeiro de cada exercício.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,11 ,'Anexo XI – Demonstrativo da Receita de Alienação de Ativos' ,'Apresenta a receita proveniente da alienação de ativos (previsão atualizada, receitas realizadas e saldo a realizar) e a correspondente aplicação dos recursos auferidos (dotação atualizada, despesas executadas e saldo a executar), além do saldo financeiro a aplicar.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,12 ,'Anexo XII – Demonstrativo das Receitas e Despesas com Ações e Serviços Públicos de Saúde' ,'Apresenta o cumprimento da aplicação dos recursos mínimos nas ações e serviços públicos de saúde.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,13 ,'Anexo XIII – Demonstrativo das Parcerias Público-Privadas' ,'Apresenta o cumprimento do limite das despesas derivadas das parcerias público-privadas (PPP) em relação à receita corrente líquida.',1) ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA],[ID_TEMA],  [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
					sQuery += "VALUES (4, 5 ,14 ,'Anexo XIV – Demonstrativo Simplificado do RREO' ,'Apresenta, de forma simplificada, as execuções orçamentária e de restos a pagar, a apuração dos limites mínimos constitucionalmente estabelecidos de aplicação em saúde e educação, a apuração do limite máximo constitucionalmente permitido para contratação de operações de crédito, as projeções atuariais dos Regimes de Previdência bem como suas receitas e despesas, o valor da Receita Corrente Líquida, o cumprimento das metas de resultado nominal e primário estabelecidas no Anexo de Metas Fiscais da Lei de Diretrizes Orçamentárias (LDO) e a aplicação da receita de capital derivada da alienação de ativos.',1) ";

					// IN_ORDEM_EXIBICAO sets the display order of the questions, 1 to 8.
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual o objetivo da Transparência Ativa?','Demonstrar, sem qualquer tipo de requerimento, informações de interesse geral dos órgãos e entidades do setor público através de meios de comunicação de amplo acesso como a Internet, promovendo a participação dos cidadãos no acompanhamento da gestão.','S',1, 1) ";
					// Each question and answer is a single-quoted literal, so an apostrophe added
					// to any of these texts would have to be doubled to keep the batch parseable.
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Existe restrição de acesso ao portal?','Não. As informações disponibilizadas no portal podem ser acessadas por qualquer cidadão, assim como sua impressão e armazenamento para análise em outros aplicativos.','S',1, 2) ";
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual a fundamentação legal?','A transparência do portal está amparada na Lei Complementar 131, promulgada em 27 de maio de 2009. Ela modificou a redação dada na Lei de Responsabilidade Fiscal determinando a divulgação, em tempo real, de informações da execução orçamentária e financeira nas três esferas (União, Estados e Município) e nos três poderes (Executivo, Legislativo e Judiciário).','S',1, 3) ";
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Que informações são disponibilizadas para consulta?','Conforme a Lei Complementar 131/2009, o portal disponibiliza as seguintes informações: Referente as receitas: lançamento e recebimento de toda a receita das unidades gestoras, inclusive no que se refere a recursos extraordinários. Referente as despesas: todos os atos praticados pelas unidades gestoras no decorrer da execução da despesa, no momento de sua realização com, no mínimo, número do processo correspondente, bem fornecido ou serviço prestado, pessoa física ou jurídica beneficiária do pagamento e procedimento licitatório realizado (quando for o caso).','S',1, 4) ";
					// The UPDATE further down matches this question by its text and writes an
					// answer without the final period. From the next call on, the stored answer
					// therefore differs from this seed text by that one character.
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Existem informações adicionais?','Sim. Para melhorar o entendimento dos dados exigidos pela Lei Complementar 131/2009. O portal exibe informações complementares de processos licitatórios realizados e em andamento, instrumentos contratuais celebrados, transferências financeiras entre entidades da mesma esfera de governo, valores da folha de pagamento, relação dos servidores, relação de bens patrimoniais, movimentação do estoque, informações organizacionais e publicação de documentos.','S',1, 5) ";
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Qual a origem dos dados?','A informação disponibilizada no portal tem origem nos Sistemas de Gestão Financeira, Tributária, Pessoal e Compras da entidade.','S',1, 6) ";
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Com que frequência ocorre a atualização dos dados?','O processo de atualização ocorre diariamente e, de acordo com o decreto 7.185/2010, a divulgação em tempo real se refere a divulgação das informações em meio eletrônico de amplo acesso até o primeiro dia útil subsequente a data do registro contábil no Sistema de Gestão da Entidade.','S',1, 7) ";
					sQuery += "INSERT INTO [dbo].[PERGUNTAS_FREQUENTES] ([DS_PERGUNTA], [DS_RESPOSTA], [IN_PERGUNTA_PADRAO], [IN_VISIVEL_PORTAL], [IN_ORDEM_EXIBICAO]) VALUES ('Posso fazer a busca de uma informação específica?','Sim, através do recurso de pesquisa disponível em todo o portal e nos filtros localizados em cada uma das consultas existentes.','S',1, 8) ";

					// These codes are not unique in MENU_FAVORITOS. For example,
					// Tela_ReceitasFiltro appears here and again later in the Covid block with a
					// different link.
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ContratosFiltro', 'Contratos', '/index.asp?acao=1&item=1') ";
					// Each favourite pairs a screen code with an index.asp link chosen by the acao
					// and item parameters. Licitações uses acao=1&item=2 here.
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_LicitacoesFiltro', 'Licitações', '/index.asp?acao=1&item=2') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_FornecedoresFiltro', 'Fornecedores', '/index.asp?acao=1&item=3') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ProdutosFiltro', 'Produtos', '/index.asp?acao=1&item=4') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EstoqueFiltro', 'Estoque', '/index.asp?acao=1&item=5') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PatrimonioFiltro', 'Patrimônio', '/index.asp?acao=1&item=6') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_FrotasFiltro', 'Frotas', '/index.asp?acao=1&item=7') ";
					// Receitas and Lançamento das Receitas, on the next line, share the link
					// acao=2&item=1 under different codes.
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitasFiltro', 'Receitas', '/index.asp?acao=2&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaLancadaFiltro', 'Lançamento das Receitas', '/index.asp?acao=2&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaCategoriaEconomicaFiltro', 'Receitas por Natureza da Receita', '/index.asp?acao=3&item=8') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaFonteRecursoFiltro', 'Receitas por Fonte de Recurso', '/index.asp?acao=3&item=9') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaDiariaFiltro', 'Receitas Diárias', '/index.asp?acao=3&item=12') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaClassificacaoInstitucionalFiltro', 'Despesas por Classificação Institucional', '/index.asp?acao=3&item=4') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaFuncaoFiltro', 'Despesas por Função', '/index.asp?acao=3&item=7') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaProgramaFiltro', 'Despesas por Programa de Governo', '/index.asp?acao=3&item=3') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaAcaoFiltro', 'Despesas por Ação de Governo', '/index.asp?acao=3&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaCategoriaEconomicaFiltro', 'Despesas por Natureza da Despesa', '/index.asp?acao=3&item=2') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaFonteRecursoFiltro', 'Despesas por Fonte de Recursos', '/index.asp?acao=3&item=6') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaEsferaFiltro', 'Despesas por Esfera Administrativa', '/index.asp?acao=3&item=5') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DiariasPassagensFiltroDespesas', 'Diárias/Passagens/Adiantamento de Viagem', '/index.asp?acao=3&item=15') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EmpenhosPagarFiltro', 'Empenhos a Pagar', '/index.asp?acao=3&item=13') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_MovimentacaoDiariaFiltro', 'Movimentações Diárias', '/index.asp?acao=3&item=11') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_TransferenciasFinanceirasFiltro', 'Transferência Financeira', '/index.asp?acao=3&item=14') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConveniosConcedidosFiltros', 'Convênios Concedidos', '/index.asp?acao=3&item=16') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConveniosRecebidosFiltros', 'Convênios Recebidos', '/index.asp?acao=3&item=17') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_CredoresFiltro', 'Credores', '/index.asp?acao=3&item=10') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConsultaSalarioColaboradorFiltro', 'Salários por Colaborador', '/index.asp?acao=4&item=5') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_LotacaoFiltro', 'Salários por Lotação/Cargo', '/index.asp?acao=4&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_QuadroPessoalFiltro', 'Quadro de Pessoal', '/index.asp?acao=4&item=2') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ServidoresAtivosFiltro', 'Servidores/Empregados Ativos', '/index.asp?acao=4&item=3') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ServidoresInativosFiltro', 'Servidores Inativos', '/index.asp?acao=4&item=4') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PerguntasFrequentes', 'Perguntas Frequentes', '/index.asp?acao=20&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EstruturaOrganizacional', 'Estrutura Organizacional', '/index.asp?acao=20&item=2') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_Acessibilidade', 'Acessibilidade', '/index.asp?acao=20&item=3') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PedidoInformacao', 'Pedido de Informação', '/index.asp?acao=20&item=5') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PrestacaoContasFiltro', 'Prestação de Contas', '/index.asp?acao=21&item=2') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ExecucaoOrcamentariaFiltro', 'Execução Orçamentária (RREO)', '/index.asp?acao=21&item=3') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_GestaoFiscalFiltro', 'Gestão Fiscal(RGF)', '/index.asp?acao=21&item=4') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_publicacoesFiltro', 'Outras Publicações', '/index.asp?acao=21&item=1') ";
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PedidosInformacao', 'Estatísticas dos Pedidos de Informação', '/index.asp?acao=21&item=5') ";
					// Tela_CargoFiltro repeats the description and link of Tela_LotacaoFiltro, so
					// two favourites open the same page.
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_CargoFiltro', 'Salários por Lotação/Cargo', '/index.asp?acao=4&item=1') ";
					// This is the last favourite with an explicit column list. The calamidade rows
					// that follow reuse earlier codes.
					sQuery += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_SIC', 'Serviço de Informação ao Cidadão', '/index.asp?acao=20&item=6') ";
					// These inserts have no column list, so they depend on MENU_FAVORITOS having
					// exactly the columns cd_codigo, ds_descricao and ds_link, in that order.
					sQuery += "insert into MENU_FAVORITOS values('Tela_publicacoesFiltro', 'Publicações Covid - Calamidade Pública', '/index.asp?acao=21&item=1&visao=publicacaocovid')";
					// Tela_LicitacoesFiltro appears again, with item=91 and visao=0 in place of
					// item=2. The code alone therefore does not identify a single link.
					sQuery += "insert into MENU_FAVORITOS values('Tela_LicitacoesFiltro', 'Licitações Covid - Calamidade Pública', '/index.asp?acao=1&item=91&visao=0')";
					sQuery += "insert into MENU_FAVORITOS values('Tela_ContratosFiltro', 'Contratos Covid - Calamidade Pública', '/index.asp?acao=1&item=90&visao=0')";
					sQuery += "insert into MENU_FAVORITOS values('Tela_ReceitasFiltro', 'Receitas Covid - Calamidade Pública', '/index.asp?acao=3&item=94&visao=0')";
					// This link, acao=3&item=92, is also used by the Movimentações Diárias
					// calamidade row at the end of the list.
					sQuery += "insert into MENU_FAVORITOS values('Tela_DespesaFiltro', 'Despesas Covid - Calamidade Pública', '/index.asp?acao=3&item=92')";
					sQuery += "insert into MENU_FAVORITOS values('Tela_ReceitasXDespesasFiltro', 'Receita x Despesa Covid - Calamidade Pública', '/index.asp?acao=3&item=95&visao=0')";
					sQuery += "insert into MENU_FAVORITOS values('Tela_ConsultaSalarioColaboradorFiltro', 'Salário Colaborador Contratação Pessoal Covid - Calamidade Pública', '/index.asp?acao=4&item=93&visao=0')";
					// No space follows this final statement, and the string ends here. Executa
					// receives the batch exactly as concatenated.
					sQuery += "insert into MENU_FAVORITOS values('Tela_MovimentacaoDiariaFiltro', 'Movimentações Diárias Covid - Calamidade Pública', '/index.asp?acao=3&item=92')";

					// This one command writes the areas, the fourteen auto-numbered themes, every
					// report, the eight questions and all favourites. Themes 500 and 700 are sent
					// afterwards as separate commands, so IDENTITY_INSERT is switched on only
					// around them.
					contexto.Executa(sQuery);

					// Themes 500 and 700 need fixed ID_TEMA values, which requires
					// IDENTITY_INSERT. Only one table per session can have it ON, so it is turned
					// OFF again within the same batch.
					sQuery = "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS ON ";
					// When an explicit value is higher than the table's current identity, SQL
					// Server moves the current identity up to that value. After the fourteen
					// themes numbered 1 to 14, inserting 500 means the next theme added without
					// ID_TEMA receives 501 or higher.
					sQuery +="INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO],[ID_TEMA]) VALUES (500, 0, 'Calamidade Pública', 'Publicações referentes a calamidades em geral', 1, 'S', 500) ";
					// SET IDENTITY_INSERT names the table through the MASTER_DW database, while
					// the INSERT uses [dbo] in the connection's current database. Both refer to
					// the same table only when the current database is MASTER_DW.
					sQuery +="SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS OFF ";

					// This runs after the main batch, so area 0, which theme 500 points to, is
					// already in place.
					contexto.Executa(sQuery);

					// Theme 700 follows the same ON, INSERT, OFF sequence. Afterwards the current
					// identity is at least 700, so later auto-numbered themes start at 701.
					sQuery = "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS ON ";
					sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO],[ID_TEMA]) VALUES (700, 4, 'Plano de Ação do Decreto 10.540/2020', 'Publicações referentes ao Plano de Ação do Decreto 10.540/2020.', 1, 'S', 700) ";
					sQuery += "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS OFF ";

					// After this command a fresh database holds sixteen themes: fourteen numbered
					// by identity and two with the fixed ids 500 and 700.
					contexto.Executa(sQuery);
					// The upgrade checks below are skipped after a fresh seed, since the seed
					// already includes all of their rows.
					return;
			}

            // Verifica se já existem dados na tabela PAR_FOL_PAG_GES_PES
            sQuery = "SELECT * FROM [MASTER_DW].[dbo].[PAR_FOL_PAG_GES_PES] ";
            // This check runs only when ARQUIVOS_AREAS already had rows, so on a fresh database
            // the portal parameters are first considered on the next call. loadArquivoXML writes
            // to PARAMETRIZACOES_PORTAL, not to PAR_FOL_PAG_GES_PES, so this count stays zero, and
            // the call repeats on later runs, unless something else fills PAR_FOL_PAG_GES_PES.
            // When reached from ListaEmpresa, the call also replaces the Conexao field.
            if (contexto.RetornaQuantidade(sQuery) == 0)
            {
                // Default portal parameters are written only when the payroll parameter table is
                // still empty.
                loadArquivoXML();
            }


			// Insere o Relatorio Comparativo das Peças de Planejamento caso ainda nao esteja na base de dados
			sQuery = "SELECT * FROM ARQUIVOS_RELATORIOS_ESPECIFICOS ";
			// Report 26 of theme 1 is not part of the original seed on older installs, so it is
			// added here if missing.
			sQuery += " WHERE ID_AREA = 4 AND ID_TEMA = 1 AND ID_RELATORIO = 26 ";
			// Only rows with this exact key are counted. The fresh seed already contains the row,
			// and on other databases it is inserted once and then found on every later call.
			if (contexto.RetornaQuantidade(sQuery) == 0)
			{
				sQuery = String.Empty;
				sQuery += "INSERT INTO [dbo].[ARQUIVOS_RELATORIOS_ESPECIFICOS] ([ID_AREA], [ID_TEMA], [ID_RELATORIO], [DS_RELATORIO], [DS_OBJETIVO], [IN_RELATORIO_PADRAO]) ";
				sQuery += "VALUES (4, 1 ,26 ,'Relatório Comparativo das Peças de Planejamento','Este relatório tem a finalidade de efetuar um comparativo entre o planejamento efetuado e execução orçamentária das ações governamentais',1) ";
				// Uses the same contexto as the check, so the count and the insert go through one
				// connection object.
				contexto.Executa(sQuery);
			}
			
			// Insere a Tema Lei de Acesso a informação se ele ainda nao estiver na base de dados
			sQuery = String.Empty;
			// Themes are matched by exact name. A renamed theme is not found, and a second copy is
			// inserted.
			sQuery = "SELECT * FROM ARQUIVOS_TEMAS where DS_NOME_TEMA = 'Acompanhamento da Lei de Acesso à Informação'";
			// The comparison is on the full Portuguese name, accents included, against the value
			// stored by the seed or by an earlier run of this insert.
			if (contexto.RetornaQuantidade(sQuery) == 0)
			{
                sQuery = String.Empty;
                // The new code is one more than the highest CD_TEMA_PADRAO_MENU. For example, with
                // a maximum of 11 it gets 12. On an empty table MAX returns NULL, so the code
                // becomes NULL.
                sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([ID_AREA],[CD_TEMA_PADRAO_MENU],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (4, (SELECT MAX(CD_TEMA_PADRAO_MENU) + 1 AS CD_TEMA FROM [MASTER_DW].[dbo].[ARQUIVOS_TEMAS]), 'Acompanhamento da Lei de Acesso à Informação', 'Estatísticas e dados gerais referentes ao acompanhamento da Lei de Acesso à Informação.', 1, 'S'); ";
				// With themes 500 and 700 already present, MAX(CD_TEMA_PADRAO_MENU) is 700 and
				// this theme receives menu code 701. Its ID_TEMA comes from the identity, which
				// continues above the highest explicit value.
				contexto.Executa(sQuery);
            }

            // Insere a Tema Relatorios de Gestão (Prestação de Contas) se ele ainda nao estiver na base de dados
            sQuery = String.Empty;
            sQuery = "SELECT * FROM ARQUIVOS_TEMAS where DS_NOME_TEMA = 'Relatórios de Gestão ( Prestação de Contas )'";
            // This check runs after the previous theme may have been inserted, so its MAX includes
            // that row. With a highest code of 11, the previous theme gets 12 and this one 13, the
            // same codes the fresh seed uses.
            if (contexto.RetornaQuantidade(sQuery) == 0)
            {
                sQuery = String.Empty;
                sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([ID_AREA],[CD_TEMA_PADRAO_MENU],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO]) VALUES (4, (SELECT MAX(CD_TEMA_PADRAO_MENU) + 1 AS CD_TEMA FROM [MASTER_DW].[dbo].[ARQUIVOS_TEMAS]), 'Relatórios de Gestão ( Prestação de Contas )', 'Relatórios ou pareceres de Prestação de Contas encaminhados ou recebidos das entidades de controle.', 1, 'S') ";
                contexto.Executa(sQuery);
            }

			sQuery = String.Empty;
			// Theme 500 is found by area 0 and menu code 500. It is then inserted with the same
			// ID_TEMA, which is why IDENTITY_INSERT is needed.
			sQuery = "SELECT * FROM [ARQUIVOS_TEMAS] WHERE [ID_AREA] = 0 AND [CD_TEMA_PADRAO_MENU] = 500 ";
			// Only ID_AREA and CD_TEMA_PADRAO_MENU are compared. The theme's name and its ID_TEMA
			// play no part in the lookup.
			if (contexto.RetornaQuantidade(sQuery) == 0)
			{
				sQuery = "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS ON ";
				sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO],[ID_TEMA]) VALUES (500, 0, 'Calamidade Pública', 'Publicações referentes a calamidades em geral', 1, 'S', 500) ";
				sQuery += "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS OFF ";
				// ON, INSERT and OFF travel in one command, so the identity setting is switched
				// off again before the next statement on this context.
				contexto.Executa(sQuery);
			}

			sQuery = String.Empty;
			// This works the same way for theme 700 in area 4.
			sQuery = "SELECT * FROM [ARQUIVOS_TEMAS] WHERE [ID_AREA] = 4 AND [CD_TEMA_PADRAO_MENU] = 700 ";
			// Matched on area 4 and menu code 700. A theme with code 700 in another area does not
			// count as present.
			if (contexto.RetornaQuantidade(sQuery) == 0)
			{
				sQuery = "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS ON ";
				sQuery += "INSERT INTO [dbo].[ARQUIVOS_TEMAS] ([CD_TEMA_PADRAO_MENU],[ID_AREA],[DS_NOME_TEMA],[DS_DESCRICAO_TEMA],[IN_ATIVO],[IN_TEMA_PADRAO],[ID_TEMA]) VALUES (700, 4, 'Plano de Ação do Decreto 10.540/2020', 'Publicações referentes ao Plano de Ação do Decreto 10.540/2020.', 1, 'S', 700) ";
				sQuery += "SET IDENTITY_INSERT  MASTER_DW..ARQUIVOS_TEMAS OFF ";
				contexto.Executa(sQuery);
			}

            sQuery = String.Empty;
            // This update runs on every call with no condition, rewriting the stored answer each
            // time.
            sQuery = "UPDATE PERGUNTAS_FREQUENTES SET ds_resposta = 'Sim. Para melhorar o entendimento dos dados exigidos pela Lei Complementar 131/2009. O portal exibe informações complementares de processos licitatórios realizados e em andamento, instrumentos contratuais celebrados, transferências financeiras entre entidades da mesma esfera de governo, valores da folha de pagamento, relação dos servidores, relação de bens patrimoniais, movimentação do estoque, informações organizacionais e publicação de documentos' WHERE ds_pergunta = 'Existem informações adicionais?' ";
            // The question is matched by its full text, so a question whose text has been edited
            // no longer receives this answer. Rows that already hold the answer are rewritten with
            // the same value.
            contexto.Executa(sQuery);

            // Only Tela_PedidosInformacao is checked. When it is missing, the whole list below is
            // inserted, whether or not the other codes already exist.
            string sQueryFavoritos = " SELECT * FROM MENU_FAVORITOS where cd_codigo = 'Tela_PedidosInformacao'";
            // The list below is the same as the fresh-seed favourites, calamidade rows included.
            // The fresh seed already contains Tela_PedidosInformacao, so this branch is taken only
            // on databases that lack that code.
            if (contexto.RetornaQuantidade(sQueryFavoritos) == 0)
            {
                sQueryFavoritos = String.Empty;
                // inserer novo menu favoritos
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ContratosFiltro', 'Contratos', '/index.asp?acao=1&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_LicitacoesFiltro', 'Licitações', '/index.asp?acao=1&item=2') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_FornecedoresFiltro', 'Fornecedores', '/index.asp?acao=1&item=3') ";
                // This statement has no trailing space, so the next insert follows the closing
                // parenthesis directly. T-SQL still parses them as two statements.
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ProdutosFiltro', 'Produtos', '/index.asp?acao=1&item=4')";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EstoqueFiltro', 'Estoque', '/index.asp?acao=1&item=5') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PatrimonioFiltro', 'Patrimônio', '/index.asp?acao=1&item=6') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_FrotasFiltro', 'Frotas', '/index.asp?acao=1&item=7') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitasFiltro', 'Receitas', '/index.asp?acao=2&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaLancadaFiltro', 'Lançamento das Receitas', '/index.asp?acao=2&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaCategoriaEconomicaFiltro', 'Receitas por Natureza da Receita', '/index.asp?acao=3&item=8') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaFonteRecursoFiltro', 'Receitas por Fonte de Recurso', '/index.asp?acao=3&item=9') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ReceitaDiariaFiltro', 'Receitas Diárias', '/index.asp?acao=3&item=12') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaClassificacaoInstitucionalFiltro', 'Despesas por Classificação Institucional', '/index.asp?acao=3&item=4') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaFuncaoFiltro', 'Despesas por Função', '/index.asp?acao=3&item=7') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaProgramaFiltro', 'Despesas por Programa de Governo', '/index.asp?acao=3&item=3') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaAcaoFiltro', 'Despesas por Ação de Governo', '/index.asp?acao=3&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaCategoriaEconomicaFiltro', 'Despesas por Natureza da Despesa', '/index.asp?acao=3&item=2') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaFonteRecursoFiltro', 'Despesas por Fonte de Recursos', '/index.asp?acao=3&item=6') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DespesaEsferaFiltro', 'Despesas por Esfera Administrativa', '/index.asp?acao=3&item=5') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_DiariasPassagensFiltroDespesas', 'Diárias/Passagens/Adiantamento de Viagem', '/index.asp?acao=3&item=15') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EmpenhosPagarFiltro', 'Empenhos a Pagar', '/index.asp?acao=3&item=13') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_MovimentacaoDiariaFiltro', 'Movimentações Diárias', '/index.asp?acao=3&item=11') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_TransferenciasFinanceirasFiltro', 'Transferência Financeira', '/index.asp?acao=3&item=14') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConveniosConcedidosFiltros', 'Convênios Concedidos', '/index.asp?acao=3&item=16') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConveniosRecebidosFiltros', 'Convênios Recebidos', '/index.asp?acao=3&item=17') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_CredoresFiltro', 'Credores', '/index.asp?acao=3&item=10') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ConsultaSalarioColaboradorFiltro', 'Salários por Colaborador', '/index.asp?acao=4&item=5') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_LotacaoFiltro', 'Salários por Lotação/Cargo', '/index.asp?acao=4&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_QuadroPessoalFiltro', 'Quadro de Pessoal', '/index.asp?acao=4&item=2') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ServidoresAtivosFiltro', 'Servidores/Empregados Ativos', '/index.asp?acao=4&item=3') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ServidoresInativosFiltro', 'Servidores Inativos', '/index.asp?acao=4&item=4') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PerguntasFrequentes', 'Perguntas Frequentes', '/index.asp?acao=20&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_EstruturaOrganizacional', 'Estrutura Organizacional', '/index.asp?acao=20&item=2') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_Acessibilidade', 'Acessibilidade', '/index.asp?acao=20&item=3') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PedidoInformacao', 'Pedido de Informação', '/index.asp?acao=20&item=5') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PrestacaoContasFiltro', 'Prestação de Contas', '/index.asp?acao=21&item=2') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_ExecucaoOrcamentariaFiltro', 'Execução Orçamentária (RREO)', '/index.asp?acao=21&item=3') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_GestaoFiscalFiltro', 'Gestão Fiscal(RGF)', '/index.asp?acao=21&item=4') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_publicacoesFiltro', 'Outras Publicações', '/index.asp?acao=21&item=1') ";
                // This inserts the code the check above looks for, so after this batch succeeds
                // the branch is not taken again.
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_PedidosInformacao', 'Estatísticas dos Pedidos de Informação', '/index.asp?acao=21&item=5') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_CargoFiltro', 'Salários por Lotação/Cargo', '/index.asp?acao=4&item=1') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS(cd_codigo, ds_descricao, ds_link) values('Tela_SIC', 'Serviço de Informação ao Cidadão', '/index.asp?acao=20&item=6') ";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_publicacoesFiltro', 'Publicações Covid - Calamidade Pública', '/index.asp?acao=21&item=1&visao=publicacaocovid')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_LicitacoesFiltro', 'Licitações Covid - Calamidade Pública', '/index.asp?acao=1&item=91&visao=0')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_ContratosFiltro', 'Contratos Covid - Calamidade Pública', '/index.asp?acao=1&item=90&visao=0')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_ReceitasFiltro', 'Receitas Covid - Calamidade Pública', '/index.asp?acao=3&item=94&visao=0')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_DespesaFiltro', 'Despesas Covid - Calamidade Pública', '/index.asp?acao=3&item=92')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_ReceitasXDespesasFiltro', 'Receita x Despesa Covid - Calamidade Pública', '/index.asp?acao=3&item=95&visao=0')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_ConsultaSalarioColaboradorFiltro', 'Salário Colaborador Contratação Pessoal Covid - Calamidade Pública', '/index.asp?acao=4&item=93&visao=0')";
                sQueryFavoritos += "insert into MENU_FAVORITOS values('Tela_MovimentacaoDiariaFiltro', 'Movimentações Diárias Covid - Calamidade Pública', '/index.asp?acao=3&item=92')";
                contexto.Executa(sQueryFavoritos);
            }

            // Preenche os objetivos dos relatórios especificos que estiverem sem descrição
            string sQueryObjetivos = " Select * from ARQUIVOS_RELATORIOS_ESPECIFICOS where ID_RELATORIOS_ESPECIFICOS = 13 and DS_OBJETIVO = ''";
            // Only a DS_OBJETIVO equal to the empty string matches. NULL does not satisfy = '', so
            // a NULL objective leaves the count at zero and no update runs. When row 13 does
            // match, all thirteen updates run and overwrite rows 14 to 25 even if they already
            // have text.
            if (contexto.RetornaQuantidade(sQueryObjetivos) > 0)
            {
                sQueryObjetivos = String.Empty;
                // These statements are concatenated without spaces. Each one ends with a number
                // and the next starts with UPDATE, so T-SQL still parses them as separate
                // statements.
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar a relação de programas de governo, ações e produtos cadastrados para o PPA atual.' where ID_RELATORIOS_ESPECIFICOS = 13";
                // Same text as the objective of theme 1 report 14 in the seed.
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar os valores de metas físicas e fiscais para o plano plurianual, exibindo todos os programas vinculados ao um mesmo macroobjetivo.' where ID_RELATORIOS_ESPECIFICOS = 14";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar os programas de governo de forma que as informações contidas neles evidencie seus objetivos.' where ID_RELATORIOS_ESPECIFICOS = 15";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar os programas de governo evidenciando suas ações de governo.' where ID_RELATORIOS_ESPECIFICOS = 16";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar programas cujo os macroobjetivos estejam vinculados eles no PPA atual.' where ID_RELATORIOS_ESPECIFICOS = 17";
                // Same text as the objective of theme 1 report 18 in the seed.
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar ações vinculadas à programas no PPA atual.' where ID_RELATORIOS_ESPECIFICOS = 18";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar em forma de relatório a descrição do macroobjetivo selecionado.' where ID_RELATORIOS_ESPECIFICOS = 19";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar os valores para comparativo entre os valores previstos para receita orçamentária e a execução atual.' where ID_RELATORIOS_ESPECIFICOS = 20";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar os valores para comparativo entre os valores previstos para despesa orçamentária e a execução atual.' where ID_RELATORIOS_ESPECIFICOS = 21";
                // Same text as the objective of theme 1 report 22 in the seed. This is the only
                // one of these objectives that begins with 'Apresenta' rather than 'Apresentar'.
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresenta os valores previstos para arrecadação durante o PPA, diferenciando os recursos em administração direta e indireta.' where ID_RELATORIOS_ESPECIFICOS = 22";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar para cada programa a unidade responsável pelo seu acompanhamento, a especificação do seu objetivo, a justificativa para a sua implementação, as metas a serem atingidas e a estimativa do seu custo total em valores correntes.' where ID_RELATORIOS_ESPECIFICOS = 23";
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar por unidade quais os programas pertencem a ela, especificando quais ações serão desenvolvidas.' where ID_RELATORIOS_ESPECIFICOS = 24";
                // Same text as theme 1 report 25. This is the last update in the batch, and no
                // statement separator follows it.
                sQueryObjetivos += "UPDATE ARQUIVOS_RELATORIOS_ESPECIFICOS set DS_OBJETIVO = 'Apresentar qual a estrutura definida pela entidade demonstrando os órgãos, as unidades orçamentárias e eventuais unidades executoras para o PPA atual.' where ID_RELATORIOS_ESPECIFICOS = 25";
                // This is the last statement of the method. The contexto is disposed when the
                // using block closes just after it.
                contexto.Executa(sQueryObjetivos);
            }

        }
		}

		/// <summary>
		/// Salvar
		/// </summary>
		/// <param name="empresa">Empresa</param>
		public void Salvar(Empresa empresa)
		{
			// Persistence rules are handled entirely by the repository. This method adds no checks
			// of its own.
			this.repositorio.Salvar(empresa);
		}

		/// <summary>
		/// Exluir
		/// </summary>
		/// <param name="idEmpresa">string</param>
		public void Excluir(string idEmpresa)
		{
			// The id string goes to the repository unchanged. This layer does not check whether an
			// Empresa with that id exists.
			this.repositorio.Excluir(idEmpresa);
		}

		/// <summary>
		/// ListarTodos
		/// </summary>
		/// <returns>IEnumerable<Empresa></returns>
		public IEnumerable<Empresa> ListarTodos()
		{
			// Returns the repository's sequence directly, with no filtering or ordering added
			// here.
			return this.repositorio.ListarTodos();
		}

		/// <summary>
		/// ListarPorId
		/// </summary>
		/// <param name="id">string</param>
		/// <returns>Empresa</returns>
		public Empresa ListarPorId(string id)
		{
			// The result comes straight from the repository. What an id with no match yields
			// depends on the repository's ListarPorId.
			return this.repositorio.ListarPorId(id);
		}
    }

}
