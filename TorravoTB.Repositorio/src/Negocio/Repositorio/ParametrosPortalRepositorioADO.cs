/*
 * Loads and saves the portal settings as SQL text sent through Contexto, opening a new connection
 * for each statement or small group of statements. Reads left-join PARAMETRIZACOES_PORTAL to
 * PARAMETROS_FOLHA_PAGAMENTO. ListaParametrosPortal then applies defaults, decodes the expense
 * code, and attaches payroll rows, blocked locations and a state code, each fetched by its own
 * query. Salvar updates when a portal row exists and inserts otherwise. Either way it writes the
 * portal row first, then payroll codes, then PAR_FOL_PAG_GES_PES, then BLOQUEIO_LOCALIZACAO. Sync
 * helpers bring the AP and PP tables in line with DBDESTINO and, on first population, copy payroll
 * codes from the XML stored in Parametros.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

namespace Torravo.TB.Negocio.Repositorio
{
    /// <summary>
    /// Repository for the single portal-settings record and its satellite tables: payroll codes,
    /// per-database payroll parameters, blocked asset locations, financial column visibility and
    /// emergency-situation details. Every SQL statement is built as text, with values quoted
    /// through formatStr or escapaSql.
    /// </summary>
    public class ParametrosPortalRepositorioADO : IRepositorio<ParametrosPortal>
    {
        /// <summary>
        /// Reassigned by every using block. A using statement disposes the object it captured on
        /// entry, so nested blocks (for example inside the update loop) dispose their own instance
        /// while the outer one still disposes the first.
        /// </summary>
        private Contexto Conexao;
        /// <summary>
        /// These three fields carry the decoded LIBERA_DESPESA flags from the decoding step into
        /// the object initializer. They live on the instance, so their values persist between rows
        /// and between calls.
        /// </summary>
        private bool auxLiberaDiarias;
        private bool auxLiberaDespesasPassagens;
        private bool auxLiberaDespesasAdiantamentoViagens;

        /// <summary>
        /// Builds one ParametrosPortal per joined portal/payroll row and attaches every
        /// per-database payroll parameter to each of them. Blocked asset locations are then added
        /// to the first item, or to a new empty item when the reader returned no rows. The reader
        /// is closed before returning.
        /// </summary>
        private List<ParametrosPortal> ListaParametrosPortal(SqlDataReader reader)
        {
            // Usually ends with one element, because the join pairs the single portal row with the
            // payroll row whose ID matches it. Extra rows on either side produce extra elements,
            // each mapped on its own from its joined row. ListarPorId keeps only the first element
            // and ListarTodos returns them all. When the reader has no rows, the list can still
            // gain one element from the blocked-location step after the loop.
            List<ParametrosPortal> lista = new List<ParametrosPortal>();

            // Read once per call, before iterating, and shared by every row. It opens its own
            // connection while the reader is still open.
            string estadoCliente = this.BuscarEstado();

            // Declared outside the loop because it is reused after the loop for a fresh, otherwise
            // empty object. That object reaches the list only when the reader produced no portal
            // rows.
            ParametrosPortal parametroPortal;

            // Each pass consumes one joined row. The helper queries inside the loop, the parameter
            // count and the parameter table, open their own connections while this reader stays
            // open on the caller's connection. This reader is therefore never advanced by them,
            // and every helper result reflects the database at the moment that row is processed.
            while (reader.Read())
            {

                // Both locals are rebuilt for every row. Only the default payroll notice and the
                // raw expense code live here. The decoded expense flags are instance fields and
                // are not reset when a row starts, which is why an unrecognised code carries
                // earlier values forward into this row's object.
                string mensagemFolha = string.Empty;
                string liberaDespesa = string.Empty;

                // Default payroll notice, used only when MENSAGEM_FOLHA is empty.
                mensagemFolha = " A remuneração líquida do servidor pode ser inferior ao acima divulgado. ";
                // The fragments are joined exactly as written, so the notice keeps its leading and
                // trailing spaces and a double space between sentences. The mapper trims only
                // values read from MENSAGEM_FOLHA and never this default, so the default reaches
                // the object with that spacing intact.
                mensagemFolha += " Não estão demonstrados os descontos pessoais ou extraordinários que, por sua natureza, ";
                mensagemFolha += " não podem ser divulgados, tais como: pensão alimentícia, empréstimos, planos de saúde e outros. ";
                

                // LIBERA_DESPESA packs the three expense-publishing flags into one code from "1"
                // to "7", as the inverse of obterCodigoLiberaDespesa. An empty column publishes
                // all three. Any other non-empty value, such as "0", assigns nothing, so the flags
                // keep whatever the previous row or previous call left in the instance fields.
                if (!String.IsNullOrEmpty(reader["LIBERA_DESPESA"].ToString()))
                {
                    // The raw text is compared without trimming. A stored value with padding, for
                    // example "7 " rather than "7", therefore matches none of the codes and falls
                    // into the case that keeps the previous flag values.
                    liberaDespesa = reader["LIBERA_DESPESA"].ToString();

                    // Worked example of the decoding: code "5" sets diárias true, passagens false
                    // and adiantamento true, exactly the combination for which
                    // obterCodigoLiberaDespesa returns "5". Every recognised branch assigns all
                    // three fields. A valid code thus fully replaces whatever an earlier row or an
                    // earlier call left behind, and only unrecognised non-empty codes inherit old
                    // values.
                    if (liberaDespesa == "7")
                    {
                        auxLiberaDiarias = true;
                        auxLiberaDespesasPassagens = true;
                        auxLiberaDespesasAdiantamentoViagens = true;
                    }
                    else if (liberaDespesa == "6")
                    {
                        auxLiberaDiarias = true;
                        auxLiberaDespesasPassagens = true;
                        auxLiberaDespesasAdiantamentoViagens = false;
                    }
                    else if (liberaDespesa == "5")
                    {
                        auxLiberaDiarias = true;
                        auxLiberaDespesasPassagens = false;
                        auxLiberaDespesasAdiantamentoViagens = true;
                    }
                    else if (liberaDespesa == "4")
                    {
                        // Code "4" is the only code that turns diárias off while publishing both
                        // other expense types. Codes "2" and "3" each publish a single non-diárias
                        // type, and code "1" publishes diárias alone.
                        auxLiberaDiarias = false;
                        auxLiberaDespesasPassagens = true;
                        auxLiberaDespesasAdiantamentoViagens = true;
                    }
                    else if (liberaDespesa == "3")
                    {
                        auxLiberaDiarias = false;
                        auxLiberaDespesasPassagens = false;
                        auxLiberaDespesasAdiantamentoViagens = true;
                    }
                    else if (liberaDespesa == "2")
                    {
                        auxLiberaDiarias = false;
                        auxLiberaDespesasPassagens = true;
                        auxLiberaDespesasAdiantamentoViagens = false;
                    }
                    else if (liberaDespesa == "1")
                    {
                        auxLiberaDiarias = true;
                        auxLiberaDespesasPassagens = false;
                        auxLiberaDespesasAdiantamentoViagens = false;
                    }
                }
                else
                {
                    // A NULL LIBERA_DESPESA also lands here, because DBNull.ToString() returns an
                    // empty string. The same conversion explains why every IsNullOrEmpty test in
                    // the initializer below treats NULL columns as empty and applies the default.
                    // That includes the PAGAMENTO columns of a portal row that has no matching
                    // payroll row.
                    auxLiberaDiarias = true;
                    auxLiberaDespesasPassagens = true;
                    auxLiberaDespesasAdiantamentoViagens = true;
                }
                
                

                // Defaults for empty columns: item and fleet options become 1, payroll codes
                // become "0", the title becomes "TransparênciaBR", the instance becomes
                // "pronimtb", and text and flags become empty or false. The id and the upload size
                // have no default, so an empty value makes int.Parse throw. Flags are true only
                // for the exact text "1".
                parametroPortal = new ParametrosPortal
                {
                    idParametrosPortal = int.Parse(reader["id_parametrosPortal"].ToString().Trim()),
                    dsEnderecoEletronicoPortal = reader["DS_ENDERECO_ELETRONICO_PORTAL"].ToString().Trim(),
                    iItemPatrimonial = !string.IsNullOrEmpty(reader["I_ITEMPATRIMONIAL"].ToString()) ? int.Parse(reader["I_ITEMPATRIMONIAL"].ToString().Trim()) : 1,
                    iBensPatrimoniais = !string.IsNullOrEmpty(reader["I_BENSPATRIMONIAIS"].ToString()) ? int.Parse(reader["I_BENSPATRIMONIAIS"].ToString().Trim()) : 1,
                    iFrotaExibirDespesa = !string.IsNullOrEmpty(reader["I_FROTA_EXIBIR_DESPESAS"].ToString()) ? int.Parse(reader["I_FROTA_EXIBIR_DESPESAS"].ToString().Trim()) : 1,
                    iFrotaTipoVeiculos = !string.IsNullOrEmpty(reader["I_FROTA_TIPO_VEICULOS"].ToString()) ? int.Parse(reader["I_FROTA_TIPO_VEICULOS"].ToString().Trim()) : 1,
                    iFrotaSituacaoOperacional = !string.IsNullOrEmpty(reader["I_FROTA_SITUACAO_OPERACIONAL"].ToString()) ? int.Parse(reader["I_FROTA_SITUACAO_OPERACIONAL"].ToString().Trim()) : 1,
                    tamanhoArquivoUpload = int.Parse(reader["NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD"].ToString().Trim()),

                    dsPedidoInformacao = !string.IsNullOrEmpty(reader["DS_PEDIDO_INFORMACAO"].ToString()) ? reader["DS_PEDIDO_INFORMACAO"].ToString().Trim() : "",
                    dsEnderecoEletronicoPedidoInformacao = !string.IsNullOrEmpty(reader["DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO"].ToString()) ? reader["DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO"].ToString().Trim() : "",
                    dsTituloGuiaPortal = !string.IsNullOrEmpty(reader["DS_TITULO_GUIA_PORTAL"].ToString().Trim()) ? reader["DS_TITULO_GUIA_PORTAL"].ToString().Trim() : "TransparênciaBR",
                    dsInstancia = !string.IsNullOrEmpty(reader["DS_INSTANCIA"].ToString().Trim()) ? reader["DS_INSTANCIA"].ToString().Trim() : "pronimtb",
                    dsDadosAbertosLink = !string.IsNullOrEmpty(reader["DS_DADOSABERTOSLINK"].ToString()) ? reader["DS_DADOSABERTOSLINK"].ToString().Trim() : "",
                    bQuadroVagasDetalhes = !string.IsNullOrEmpty(reader["B_QUADRO_VAGAS_DETALHES"].ToString()) ? reader["B_QUADRO_VAGAS_DETALHES"].ToString().Trim() == "1" : false,
                    bInformacoesConsolidasDetalhes = !string.IsNullOrEmpty(reader["B_REC_INF_CONSOL"].ToString()) ? reader["B_REC_INF_CONSOL"].ToString().Trim() == "1" : false,
                    bLiberaData = !string.IsNullOrEmpty(reader["B_MOS_DTA"].ToString()) ? reader["B_MOS_DTA"].ToString() == "1" : false,

                    nmEntidadePadrao = !string.IsNullOrEmpty(reader["ENTIDADE_PADRAO"].ToString()) ? reader["ENTIDADE_PADRAO"].ToString().Trim() : "",

                    idFolha = !string.IsNullOrEmpty(reader["ID"].ToString()) ? reader["ID"].ToString().Trim() : "",
                    codDescontoAbateTeto = !string.IsNullOrEmpty(reader["COD_DESCONTO_ABATE_TETO"].ToString()) ? reader["COD_DESCONTO_ABATE_TETO"].ToString().Trim() : "0",
                    codDescontoImpostoRenda = !string.IsNullOrEmpty(reader["COD_DESCONTO_IMPOSTO_RENDA"].ToString()) ? reader["COD_DESCONTO_IMPOSTO_RENDA"].ToString().Trim() : "0",
                    codDescontoPrevidenciario = !string.IsNullOrEmpty(reader["COD_DESCONTO_PREVIDENCIARIO"].ToString()) ? reader["COD_DESCONTO_PREVIDENCIARIO"].ToString().Trim() : "0",
                    codFerias = !string.IsNullOrEmpty(reader["COD_FERIAS"].ToString()) ? reader["COD_FERIAS"].ToString().Trim() : "0",
                    codGratificacaoNatalina = !string.IsNullOrEmpty(reader["COD_GRATIFICACAO_NATALINA"].ToString()) ? reader["COD_GRATIFICACAO_NATALINA"].ToString().Trim() : "0",
                    codIndenizacoes = !string.IsNullOrEmpty(reader["COD_INDENIZACOES"].ToString()) ? reader["COD_INDENIZACOES"].ToString().Trim() : "0",
                    codOutrosCreditos = !string.IsNullOrEmpty(reader["COD_OUTROS_CREDITOS"].ToString()) ? reader["COD_OUTROS_CREDITOS"].ToString().Trim() : "0",
                    codOutrosDescontos = !string.IsNullOrEmpty(reader["COD_OUTROS_DESCONTOS"].ToString()) ? reader["COD_OUTROS_DESCONTOS"].ToString().Trim() : "0",
                    codVantagensPessoais = !string.IsNullOrEmpty(reader["COD_VANTAGENS_PESSOAIS"].ToString()) ? reader["COD_VANTAGENS_PESSOAIS"].ToString().Trim() : "0",
                    dataInclusao = !string.IsNullOrEmpty(reader["DATA_INCLUSAO"].ToString()) ? reader["DATA_INCLUSAO"].ToString().Trim() : "",
                    mensagemFolha = !string.IsNullOrEmpty(reader["MENSAGEM_FOLHA"].ToString()) ? reader["MENSAGEM_FOLHA"].ToString().Trim() : mensagemFolha,
                    estadoCli = estadoCliente,
                    liberaFolhaMensal = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_MENSAL"].ToString()) ? reader["LIBERA_FOLHA_MENSAL"].ToString().Trim() == "1" : false,
                    liberaFolhaMensalDetalhada = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_MENSAL_DETALHADA"].ToString()) ? reader["LIBERA_FOLHA_MENSAL_DETALHADA"].ToString().Trim() == "1" : false,
                    liberaFolhaComplementar = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_COMPLEMENTAR"].ToString()) ? reader["LIBERA_FOLHA_COMPLEMENTAR"].ToString().Equals("1") : false,
                    liberaFolhaComplementarDetalhada = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_COMPLEMENTAR_DETALHADA"].ToString()) ? reader["LIBERA_FOLHA_COMPLEMENTAR_DETALHADA"].ToString().Equals("1") : false,
                    liberaFolhaRescisao = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_RESCISAO"].ToString()) ? reader["LIBERA_FOLHA_RESCISAO"].ToString().Equals("1") : false,
                    liberaFolhaRescisaoDetalhada = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_RESCISAO_DETALHADA"].ToString()) ? reader["LIBERA_FOLHA_RESCISAO_DETALHADA"].ToString().Equals("1") : false,
                    liberaFolha13Salario = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_13_SALARIO"].ToString()) ? reader["LIBERA_FOLHA_13_SALARIO"].ToString().Equals("1") : false,
                    liberaFolha13SalarioDetalhada = !string.IsNullOrEmpty(reader["LIBERA_FOLHA_13_SALARIO_DETALHADA"].ToString()) ? reader["LIBERA_FOLHA_13_SALARIO_DETALHADA"].ToString().Equals("1") : false,
                    liberaDespesasDiarias = auxLiberaDiarias,
                    liberaDespesasPassagens = auxLiberaDespesasPassagens,
                    liberaDespesasAdiantamentoViagens = auxLiberaDespesasAdiantamentoViagens,
                    anoPublicacao = reader["ano_publicacao"].ToString(),
                    simCalamidadePublica = !string.IsNullOrEmpty(reader["FLAG_CALAMIDADE_PUBLICA"].ToString()) ? reader["FLAG_CALAMIDADE_PUBLICA"].ToString() == "1" : false,
                    dsCalamidade = !string.IsNullOrEmpty(reader["DS_CALAMIDADE_PUBLICA"].ToString()) ? reader["DS_CALAMIDADE_PUBLICA"].ToString().Trim() : "",
                    dsImagemCalamidade = !string.IsNullOrEmpty(reader["DS_IMAGEM_CALAMIDADE_PUBLICA"].ToString()) ? reader["DS_IMAGEM_CALAMIDADE_PUBLICA"].ToString().Trim() : "",
                    dsTextoCalamidade = !string.IsNullOrEmpty(reader["DS_TEXTO_CALAMIDADE_PUBLICA"].ToString()) ? reader["DS_TEXTO_CALAMIDADE_PUBLICA"].ToString().Trim() : "",
                    botaoPublicacoes = !string.IsNullOrEmpty(reader["FLAG_BOTAO_PUBLICACOES"].ToString()) ? reader["FLAG_BOTAO_PUBLICACOES"].ToString() == "1" : false,
                    botaoLicitacoes = !string.IsNullOrEmpty(reader["FLAG_BOTAO_LICITACOES"].ToString()) ? reader["FLAG_BOTAO_LICITACOES"].ToString() == "1" : false,
                    botaoContratos = !string.IsNullOrEmpty(reader["FLAG_BOTAO_CONTRATOS"].ToString()) ? reader["FLAG_BOTAO_CONTRATOS"].ToString() == "1" : false,
                    botaoPessoal = !string.IsNullOrEmpty(reader["FLAG_BOTAO_PESSOAL"].ToString()) ? reader["FLAG_BOTAO_PESSOAL"].ToString() == "1" : false,
                    botaoDespesas = !string.IsNullOrEmpty(reader["FLAG_BOTAO_DESPESAS"].ToString()) ? reader["FLAG_BOTAO_DESPESAS"].ToString() == "1" : false,
                    botaoReceitas = !string.IsNullOrEmpty(reader["FLAG_BOTAO_RECEITAS"].ToString()) ? reader["FLAG_BOTAO_RECEITAS"].ToString() == "1" : false,
                    botaoDespesasXReceitas = !string.IsNullOrEmpty(reader["FLAG_BOTAO_RECEITASXDESPESAS"].ToString()) ? reader["FLAG_BOTAO_RECEITASXDESPESAS"].ToString() == "1" : false,
                    botaoPatrimonio = !string.IsNullOrEmpty(reader["FLAG_BOTAO_PATRIMONIO"].ToString()) ? reader["FLAG_BOTAO_PATRIMONIO"].ToString() == "1" : false,
                    botaoComprasDiretas = !string.IsNullOrEmpty(reader["FLAG_BOTAO_COMPRASDIRETAS"].ToString()) ? reader["FLAG_BOTAO_COMPRASDIRETAS"].ToString() == "1" : false,
                    filtroLicitacoes = !string.IsNullOrEmpty(reader["FLAG_FILTRO_LICITACOES"].ToString()) ? reader["FLAG_FILTRO_LICITACOES"].ToString() == "1" : false,
                    filtroContratos = !string.IsNullOrEmpty(reader["FLAG_FILTRO_CONTRATOS"].ToString()) ? reader["FLAG_FILTRO_CONTRATOS"].ToString() == "1" : false,
                    filtroMovimetacaoDiaria = !string.IsNullOrEmpty(reader["FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO"].ToString()) ? reader["FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO"].ToString() == "1" : false,
                    habilitar_temas_calamidade_publica = !string.IsNullOrEmpty(reader["HABILITAR_TEMAS_CALAMIDADE_PUBLICA"].ToString()) ? reader["HABILITAR_TEMAS_CALAMIDADE_PUBLICA"].ToString() == "1" : false,
                    flagLicitacoesFiltro = !string.IsNullOrEmpty(reader["FLAG_LICITACOES_FILTRO"].ToString()) ? reader["FLAG_LICITACOES_FILTRO"].ToString() == "1" : false,
                    filtroEntidade = !string.IsNullOrEmpty(reader["FILTRO_ENTIDADE"].ToString()) ? reader["FILTRO_ENTIDADE"].ToString().Trim() : "",
                    filtroEntidadeBanco = !string.IsNullOrEmpty(reader["FILTRO_ENTIDADE_BANCO"].ToString()) ? reader["FILTRO_ENTIDADE_BANCO"].ToString().Trim() : "",
                    filtroAno = !string.IsNullOrEmpty(reader["FILTRO_ANO"].ToString()) ? reader["FILTRO_ANO"].ToString().Trim() : "",
                    filtroUnidadeGestora = !string.IsNullOrEmpty(reader["FILTRO_UNIDADEGESTORA"].ToString()) ? reader["FILTRO_UNIDADEGESTORA"].ToString().Trim() : "",
                    filtroUnidadeGestoraCodigo = !string.IsNullOrEmpty(reader["FILTRO_UNIDADEGESTORA_CODIGO"].ToString()) ? reader["FILTRO_UNIDADEGESTORA_CODIGO"].ToString().Trim() : "",
                    filtroOrgao = !string.IsNullOrEmpty(reader["FILTRO_ORGAO"].ToString()) ? reader["FILTRO_ORGAO"].ToString().Trim() : "",
                    filtroOrgaoCodigo = !string.IsNullOrEmpty(reader["FILTRO_ORGAO_CODIGO"].ToString()) ? reader["FILTRO_ORGAO_CODIGO"].ToString().Trim() : "",
                    filtroSituacaoProcesso = !string.IsNullOrEmpty(reader["FILTRO_SITUACAOPROCESSO"].ToString()) ? reader["FILTRO_SITUACAOPROCESSO"].ToString().Trim() : "",
                    flagOrdemAnexo = !string.IsNullOrEmpty(reader["FLAG_ORDEM_ANEXO"].ToString()) ? reader["FLAG_ORDEM_ANEXO"].ToString() == "1" : false,
                    flagInstrumentosContratuaisFiltro = !string.IsNullOrEmpty(reader["FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS"].ToString()) ? reader["FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS"].ToString() == "1" : false
                };

                // Payroll parameters are loaded only when PAR_FOL_PAG_GES_PES has rows, and are
                // appended to every portal row read.
                if (this.VerificarParamFolhaGP() != 0)
                {
                    // Queried again for every portal row that is read. Each ParametrosPortal
                    // therefore receives its own TipoVinculo and VerbasDesconto instances, built
                    // from the same table contents, instead of sharing references with the other
                    // objects in the list.
                    DataTable registros = buscaRegistrosParamFolhaGP();

                    // Columns are read by position, so they must stay in the order of the SELECT
                    // in buscaRegistrosParamFolhaGP: 2 = DSC_NOM_BAN, 3–6 = verba codes and
                    // descriptions, 7–15 = vínculo and ato codes. The last two are read by name.
                    // Empty values become "0".
                    foreach (DataRow item in registros.Rows)
                    {
                        // New instances are created for every row. Reusing one object across rows
                        // would leave every list entry pointing at the values of the last row
                        // processed, and the update loop would then write those same values for
                        // every database.
                        TipoVinculo paramFolha = new TipoVinculo();

                        VerbasDesconto parametroVerbaFolha = new VerbasDesconto();

                        // Resolves the row's DSC_NOM_BAN, at position 2, through CONFIGDB,
                        // DBDESTINO and DBORIGEM to an owner and a source database. When no
                        // destination matches, the returned ConfigDB keeps whatever its own
                        // initialisation gives. Those values are what the three database fields
                        // below receive, for both the vínculo and the verba object.
                        Torravo.TB.DominioAdmTB.Dominio.ConfigDB banco = obterDescricaoDoBanco(item[2].ToString().Trim());

                        // On a match, destinoDB is the same trimmed DSC_NOM_BAN text that was
                        // passed in, so NomeBanco equals the parameter row's key. DescricaoBanco
                        // receives the owner name and DescricaoBancoOrigem the source database
                        // name. Neither of those two is used to locate rows when saving.
                        paramFolha.NomeBanco = banco.destinoDB.ToString();
                        paramFolha.DescricaoBanco = banco.descricaoDB.ToString();
                        paramFolha.DescricaoBancoOrigem = banco.origemDB.ToString();

                        // Positions 3 to 6 are, in order, the monthly discount code, the
                        // 13th-salary discount code, the discount description and the net-salary
                        // description. They match COD_VER_DSC_FOL_MEN,
                        // COD_VER_DSC_FOL_DEC_TER_SAL, DSC_VER_DESCONT and DSC_VER_SAL_LIQ in the
                        // SELECT. Unlike the vínculo fields they get no "0" default here, so a
                        // NULL column becomes an empty string on the object. The update path later
                        // writes such an empty string back as "0".
                        parametroVerbaFolha.codFolhaMensal = item[3].ToString().Trim();
                        parametroVerbaFolha.codFolha13 = item[4].ToString().Trim();
                        parametroVerbaFolha.descVerbaDesconto = item[5].ToString().Trim();
                        parametroVerbaFolha.descVerbaLiquido = item[6].ToString().Trim();

                        // The verba carries the same three database fields as the vínculo. The
                        // update path builds its WHERE clause from verba.NomeBanco and never reads
                        // the name stored on the vínculo, so this is the copy that decides which
                        // row a save touches.
                        parametroVerbaFolha.NomeBanco = banco.destinoDB.ToString();
                        parametroVerbaFolha.DescricaoBanco = banco.descricaoDB.ToString();
                        parametroVerbaFolha.DescricaoBancoOrigem = banco.origemDB.ToString();
                        // A fixed label. Every verba entry gets this same Titulo, whichever
                        // database row it was built from, so Titulo cannot be used to tell the
                        // entries apart.
                        parametroVerbaFolha.Titulo = "Vinculos";

                        // NomeEmpresa keeps the raw DSC_NOM_BAN text, while NomeBanco above holds
                        // the lookup result. The two can therefore differ when the lookup finds no
                        // destination for that name.
                        paramFolha.NomeEmpresa = item[2].ToString().Trim();
                        // Position mapping for the vínculo and ato codes: 7 efetivos, 8
                        // comissionados, 9 estagiários, 10 temporários, 11 admissão, 12 nomeação,
                        // 13 exoneração, 14 cessão and 15 detalhamento de cargos. A NULL or empty
                        // column is kept on the object as "0", the same default the update path
                        // writes back. A load-then-save round trip therefore turns such a NULL
                        // column into "0".
                        paramFolha.ServidoresEfetivos = !String.IsNullOrEmpty(item[7].ToString()) ? item[7].ToString().Trim() : "0";
                        paramFolha.ServidoresComissionados = !String.IsNullOrEmpty(item[8].ToString()) ? item[8].ToString().Trim() : "0";
                        paramFolha.ServidoresEstagiarios = !String.IsNullOrEmpty(item[9].ToString()) ? item[9].ToString().Trim() : "0";
                        paramFolha.ServidoresTemporarios = !String.IsNullOrEmpty(item[10].ToString()) ? item[10].ToString().Trim() : "0";
                        paramFolha.TipoAtoAdimissao = !String.IsNullOrEmpty(item[11].ToString()) ? item[11].ToString().Trim() : "0";
                        paramFolha.TipoAtoNomeacao = !String.IsNullOrEmpty(item[12].ToString()) ? item[12].ToString().Trim() : "0";
                        paramFolha.TipoAtoExoneracao = !String.IsNullOrEmpty(item[13].ToString()) ? item[13].ToString().Trim() : "0";
                        paramFolha.TipoAtoCessao = !String.IsNullOrEmpty(item[14].ToString()) ? item[14].ToString().Trim() : "0";
                        paramFolha.TipoAtoDetalhamentoCargo = !String.IsNullOrEmpty(item[15].ToString()) ? item[15].ToString().Trim() : "0";

                        // These two columns are looked up by name, so they may move within the
                        // SELECT without disturbing the mapping. Positions 2 to 15 are different:
                        // they must stay where they are.
                        paramFolha._ServidoresAgentesPoliticos = !String.IsNullOrEmpty(item["COD_VIN_AG_POLITICOS"].ToString()) ? item["COD_VIN_AG_POLITICOS"].ToString().Trim() : "0";
                        paramFolha._ServidoresMenoresAprendizes = !String.IsNullOrEmpty(item["COD_VIN_MENOR_APRENDIZ"].ToString()) ? item["COD_VIN_MENOR_APRENDIZ"].ToString().Trim() : "0";

                        // TipoViculos and VerbasDescontos grow together, one entry per row.
                        // alterarParametrosPortal pairs them by index.
                        parametroPortal.paramPortalFolha.TipoViculos.Add(paramFolha);

                        parametroPortal.paramPortalFolha.VerbasDescontos.Add(parametroVerbaFolha);

                    }
                }

                // The object is added only after its payroll parameters are attached. Blocked
                // locations are attached later, after the loop, and only to the first element, so
                // callers find them on lista[0] alone.
                lista.Add(parametroPortal);
            }

            // Columns 0, 1 and 2 are owner, database name and blocked location code, in that
            // order, trimmed and upper-cased. The LEFT JOIN returns databases with no block row as
            // well, with an empty code.
            DataTable locListaAux = this.buscaRegistrosParamPatrimonioPP();
            // A new holder is created even when portal rows exist. In that case it is never added
            // to the list and is simply discarded on return.
            parametroPortal = new ParametrosPortal();

            // Every DW_LC131_PP destination yields one entry. With three PP databases, for
            // example, the first portal object ends up with three OcorrenciaBaseLocalizacao
            // entries. Any database without a block row contributes an entry whose
            // LocalizacaoBloqueada is empty, because the LEFT JOIN returns NULL for its code and
            // DBNull.ToString() is empty.
            foreach (DataRow item in locListaAux.Rows)
            {

                OcorrenciaBaseLocalizacao ocorrencia = new OcorrenciaBaseLocalizacao();

                // NomeBanco takes the database name from column 1 and DescricaoBanco takes the
                // owner from column 0, the reverse of their order in the SELECT. The upper-cased
                // NomeBanco is the value the save paths later place in the BLOQUEIO_LOCALIZACAO
                // WHERE clause, so whether it matches the stored name depends on the server's
                // comparison rules for case.
                ocorrencia.NomeBanco = item[1].ToString().Trim().ToUpper();
                ocorrencia.DescricaoBanco = item[0].ToString().Trim().ToUpper();
                ocorrencia.LocalizacaoBloqueada = item[2].ToString().Trim().ToUpper();

                // With no portal rows, the first location adds the empty object to the list. Later
                // locations then go to lista[0], which is that same object.
                if (lista.Count == 0)
                {
                    parametroPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao.Add(ocorrencia);

                    lista.Add(parametroPortal);
                }
                else
                {
                    // Only the first portal object collects locations. Further objects appear only
                    // when the join returned extra rows, and they keep an empty location list.
                    lista[0].parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao.Add(ocorrencia);
                }

            }

            reader.Close();
            return lista;
        }

        /// <summary>
        /// Encodes the three expense flags as the code stored in LIBERA_DESPESA: 7 = all three, 6 =
        /// diárias and passagens, 5 = diárias and adiantamento, 4 = passagens and adiantamento, 3 =
        /// adiantamento only, 2 = passagens only, 1 = diárias only. The codes are not bit weights,
        /// so both mappings must be edited together.
        /// </summary>
        private string obterCodigoLiberaDespesa(ParametrosPortal parametrosPortal)
        {
            // The three flags are read once into locals. The method only reads from the object and
            // never changes it, so calling it while the script is built has no effect on the data
            // that is saved.
            bool diarias = parametrosPortal.liberaDespesasDiarias;
            bool passagens = parametrosPortal.liberaDespesasPassagens;
            bool adiantamentoViagens = parametrosPortal.liberaDespesasAdiantamentoViagens;

            // The seven branches test disjoint combinations, so their order does not matter.
            // Worked example: diárias true, passagens false and adiantamento true fail the first
            // two tests and return "5". ListaParametrosPortal decodes "5" back into the same three
            // values, so the pair round-trips every combination except all false.
            if (diarias && passagens && adiantamentoViagens)
            {
                return "7";
            }
            else if (diarias && passagens && !adiantamentoViagens)
            {
                return "6";
            }
            else if (diarias && !passagens && adiantamentoViagens)
            {
                return "5";
            }
            else if (!diarias && passagens && adiantamentoViagens)
            {
                return "4";
            }
            else if (!diarias && !passagens && adiantamentoViagens)
            {
                return "3";
            }
            else if (!diarias && passagens && !adiantamentoViagens)
            {
                return "2";
            }
            else if (diarias && !passagens && !adiantamentoViagens)
            {
                return "1";
            }

            // The only combination left is all three false. Saving that throws and aborts the
            // insert or update before any SQL runs, because this is called while the script is
            // still being built.
            throw new Exception("GUIA DO PORTAL - Pelo menos uma despesa precisa estar marcada ou desmarcada.");
        }

        /// <summary>
        /// Insert order: the portal row, then payroll codes (only when the ceiling-deduction code
        /// is set and not "0"), then per-database payroll parameters (only when AP databases
        /// exist), then blocked-location updates. ListarTodos runs at the end for its side effects;
        /// its result is discarded.
        /// </summary>
        private void inserirParametrosPortal(ParametrosPortal parametrosPortal)
        {
            string strScript = "";
            // The column list names 46 columns, and the formatStr calls below append 46 values in
            // the same order. A new column must be added here and as one value fragment at the
            // matching position. If the counts differ, SQL Server rejects the INSERT; if only the
            // order differs, values land silently in the wrong columns.
            strScript = "INSERT INTO PARAMETRIZACOES_PORTAL ( DS_ENDERECO_ELETRONICO_PORTAL, I_ITEMPATRIMONIAL, ";
            strScript += " I_BENSPATRIMONIAIS, I_FROTA_TIPO_VEICULOS, I_FROTA_SITUACAO_OPERACIONAL, ";
            strScript += " I_FROTA_EXIBIR_DESPESAS, NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD, DS_PEDIDO_INFORMACAO, ";
            strScript += " DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO, DS_TITULO_GUIA_PORTAL, DS_INSTANCIA,DS_DADOSABERTOSLINK, ";
            strScript += " B_QUADRO_VAGAS_DETALHES, B_REC_INF_CONSOL, B_MOS_DTA, ENTIDADE_PADRAO, LIBERA_DESPESA, ";
            strScript += " ano_publicacao, FLAG_CALAMIDADE_PUBLICA, DS_CALAMIDADE_PUBLICA,FLAG_BOTAO_PUBLICACOES, ";
            strScript += " FLAG_BOTAO_LICITACOES,FLAG_BOTAO_CONTRATOS,FLAG_BOTAO_PESSOAL, FLAG_BOTAO_DESPESAS, ";
            strScript += " FLAG_BOTAO_RECEITAS, FLAG_BOTAO_RECEITASXDESPESAS, FLAG_BOTAO_PATRIMONIO, FLAG_BOTAO_COMPRASDIRETAS,FLAG_FILTRO_LICITACOES, ";
            strScript += " FLAG_FILTRO_CONTRATOS, FLAG_LICITACOES_FILTRO, FILTRO_ENTIDADE, FILTRO_ENTIDADE_BANCO, FILTRO_ANO, ";
            strScript += " FILTRO_UNIDADEGESTORA, FILTRO_UNIDADEGESTORA_CODIGO, FILTRO_ORGAO, FILTRO_ORGAO_CODIGO, ";
            strScript += " FILTRO_SITUACAOPROCESSO, FLAG_ORDEM_ANEXO, FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO, HABILITAR_TEMAS_CALAMIDADE_PUBLICA, ";
            strScript += " DS_IMAGEM_CALAMIDADE_PUBLICA, DS_TEXTO_CALAMIDADE_PUBLICA, FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS) VALUES ( ";
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsEnderecoEletronicoPortal) ? parametrosPortal.dsEnderecoEletronicoPortal.Trim() : "");
            // Numeric options are quoted like the text values, which leaves any conversion to the
            // server. The upload size below is quoted here too, while the UPDATE path writes it
            // unquoted.
            strScript += formatStr(" '{0}', ", parametrosPortal.iItemPatrimonial.ToString());
            strScript += formatStr(" '{0}', ", parametrosPortal.iBensPatrimoniais.ToString());
            strScript += formatStr(" '{0}', ", parametrosPortal.iFrotaTipoVeiculos.ToString());
            strScript += formatStr(" '{0}', ", parametrosPortal.iFrotaSituacaoOperacional.ToString());
            strScript += formatStr(" '{0}', ", parametrosPortal.iFrotaExibirDespesa.ToString());
            strScript += formatStr(" '{0}', ", parametrosPortal.tamanhoArquivoUpload.ToString());
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsPedidoInformacao) ? parametrosPortal.dsPedidoInformacao.Trim() : "");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsEnderecoEletronicoPedidoInformacao) ? parametrosPortal.dsEnderecoEletronicoPedidoInformacao.Trim() : "");
            // The title and instance defaults here are the ones the reader mapper applies. A blank
            // title or instance is therefore stored as TransparênciaBR or pronimtb and reads back
            // unchanged, so the screen shows the same value before and after saving.
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsTituloGuiaPortal) ? parametrosPortal.dsTituloGuiaPortal.Trim() : "TransparênciaBR");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsInstancia) ? parametrosPortal.dsInstancia.Trim() : "pronimtb");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsDadosAbertosLink) ? parametrosPortal.dsDadosAbertosLink.Trim() : "");
            // Flags are written as the text "1" or "0". The mapper treats only an exact "1" as
            // true, so the two directions agree for every flag this method writes.
            strScript += formatStr(" '{0}', ", parametrosPortal.bQuadroVagasDetalhes ? "1" : "0");
            strScript += formatStr(" '{0}', ", parametrosPortal.bInformacoesConsolidasDetalhes ? "1" : "0");
            strScript += formatStr(" '{0}', ", parametrosPortal.bLiberaData ? "1" : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(parametrosPortal.nmEntidadePadrao) ? parametrosPortal.nmEntidadePadrao.Trim() : "");
            // From here on each fragment starts with ", " instead of ending with one. Added
            // columns must follow the same pattern so the commas stay balanced.
            strScript += formatStr(" '{0}' ", obterCodigoLiberaDespesa(parametrosPortal));
            // anoPublicacao and dsCalamidade are neither trimmed nor defaulted, unlike the
            // neighbouring text values. A null value still produces '' because formatStr replaces
            // a null argument with an empty string, and surrounding spaces in the year are stored
            // as typed.
            strScript += formatStr(", '{0}' ", parametrosPortal.anoPublicacao);
            strScript += formatStr(", '{0}' ", parametrosPortal.simCalamidadePublica ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.dsCalamidade);
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoPublicacoes ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoLicitacoes ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoContratos ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoPessoal ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoDespesas ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoReceitas ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoDespesasXReceitas ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoPatrimonio ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.botaoComprasDiretas ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.filtroLicitacoes ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.filtroContratos ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.flagLicitacoesFiltro ? "1" : "0");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroEntidade) ? parametrosPortal.filtroEntidade.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroEntidadeBanco) ? parametrosPortal.filtroEntidadeBanco.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroAno) ? parametrosPortal.filtroAno.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroUnidadeGestora) ? parametrosPortal.filtroUnidadeGestora.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroUnidadeGestoraCodigo) ? parametrosPortal.filtroUnidadeGestoraCodigo.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroOrgao) ? parametrosPortal.filtroOrgao.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroOrgaoCodigo) ? parametrosPortal.filtroOrgaoCodigo.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroSituacaoProcesso) ? parametrosPortal.filtroSituacaoProcesso.Trim() : "");
            strScript += formatStr(", '{0}' ", parametrosPortal.flagOrdemAnexo ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.filtroMovimetacaoDiaria ? "1" : "0");
            strScript += formatStr(", '{0}' ", parametrosPortal.habilitar_temas_calamidade_publica ? "1" : "0");
            // The image path and the emergency text are trimmed and default to empty, the same
            // treatment as the filter texts above, so whitespace-only input is stored as an empty
            // string.
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.dsImagemCalamidade) ? parametrosPortal.dsImagemCalamidade.Trim() : "");
            strScript += formatStr(", '{0}' ", !string.IsNullOrEmpty(parametrosPortal.dsTextoCalamidade) ? parametrosPortal.dsTextoCalamidade.Trim() : "");
            strScript += formatStr(", '{0}' ", parametrosPortal.flagInstrumentosContratuaisFiltro ? "1" : "0");
            strScript += formatStr(" ) ", null);

            // The portal row is written first, on its own connection, before any dependent table
            // is touched.
            using (Conexao = new Contexto())
            {
                // If this INSERT throws, the exception leaves the method. None of the dependent
                // tables below are written, and ListarTodos at the end is not reached.
                this.Conexao.Executa(strScript);
            }

            strScript = string.Empty;

            // Example: a first portal saved with ceiling code "0" gets no
            // PARAMETROS_FOLHA_PAGAMENTO row. The next Salvar takes the update path, where
            // validaRegistroFolhaPortal finds the table empty, and the row is inserted then.
            if (parametrosPortal.codDescontoAbateTeto != null && parametrosPortal.codDescontoAbateTeto != "0")
            {
                InsertParametrosFolhaPagamento(parametrosPortal);
            }

            if (!string.IsNullOrEmpty(this.BuscarBancoGestaoPessoas()))
            {
                // InserirParamFolhaGP checks the table itself. An empty table gets new rows that
                // are then filled from the XML; a populated one is only pruned and extended with
                // rows for new databases, and its existing codes are left alone.
                this.InserirParamFolhaGP();
            }

            using (Conexao = new Contexto())
            {
                strScript = "";
                // The script accumulates across iterations and is executed on every pass. Pass i
                // re-runs the earlier UPDATEs as well, and they write the same values again.
                for (int i = 0; i < parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao.Count; i++)
                {
                    strScript += formatStr(" UPDATE BLOQUEIO_LOCALIZACAO SET ", null);
                    strScript += formatStr(" CD_LOCALIZACAO_REDUZIDO = '{0}' ", parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao[i].LocalizacaoBloqueada);
                    strScript += formatStr(" WHERE NM_DBDESTINO = '{0}'; ", parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao[i].NomeBanco.Trim());

                    using (Conexao = new Contexto())
                    {
                        this.Conexao.Executa(strScript);
                    }
                }
            }

            // With the portal row now present, ListarTodos takes its existing-row branch. When no
            // AP database exists it deletes every PAR_FOL_PAG_GES_PES row. It then reads the
            // settings back, which runs BuscarEstado and the parameter queries once more.
            this.ListarTodos();
        }

        /// <summary>
        /// This UPDATE has no WHERE clause, so every row of PARAMETRIZACOES_PORTAL receives these
        /// values. Salvar reaches this path only when at least one row exists.
        /// </summary>
        private void alterarParametrosPortal(ParametrosPortal parametrosPortal)
        {
            string strScript = "";
            strScript += formatStr(" UPDATE PARAMETRIZACOES_PORTAL SET ", null);
            // The assignments mirror the insert's values and defaults, so the same empty-field
            // rules apply: trimmed text, TransparênciaBR and pronimtb as fallbacks, and "1" or "0"
            // for flags. A column added to the insert must be added here as well, or updates will
            // never change it.
            strScript += formatStr(" DS_ENDERECO_ELETRONICO_PORTAL = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsEnderecoEletronicoPortal) ? parametrosPortal.dsEnderecoEletronicoPortal.Trim() : "");
            strScript += formatStr(" I_ITEMPATRIMONIAL = '{0}', ", parametrosPortal.iItemPatrimonial.ToString());
            strScript += formatStr(" I_BENSPATRIMONIAIS = '{0}', ", parametrosPortal.iBensPatrimoniais.ToString());
            strScript += formatStr(" I_FROTA_TIPO_VEICULOS = '{0}', ", parametrosPortal.iFrotaTipoVeiculos.ToString());
            strScript += formatStr(" I_FROTA_SITUACAO_OPERACIONAL = '{0}', ", parametrosPortal.iFrotaSituacaoOperacional.ToString());
            strScript += formatStr(" I_FROTA_EXIBIR_DESPESAS = '{0}', ", parametrosPortal.iFrotaExibirDespesa.ToString());
            // The only numeric column here, so it is written without quotes.
            strScript += formatStr(" NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD = {0}, ", parametrosPortal.tamanhoArquivoUpload.ToString());
            strScript += formatStr(" DS_PEDIDO_INFORMACAO = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsPedidoInformacao) ? parametrosPortal.dsPedidoInformacao.Trim() : "");
            strScript += formatStr(" DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsEnderecoEletronicoPedidoInformacao) ? parametrosPortal.dsEnderecoEletronicoPedidoInformacao.Trim() : "");
            strScript += formatStr(" DS_TITULO_GUIA_PORTAL = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsTituloGuiaPortal) ? parametrosPortal.dsTituloGuiaPortal.Trim() : "TransparênciaBR");
            strScript += formatStr(" DS_INSTANCIA = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsInstancia) ? parametrosPortal.dsInstancia.Trim() : "pronimtb");
            strScript += formatStr(" DS_DADOSABERTOSLINK = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.dsDadosAbertosLink) ? parametrosPortal.dsDadosAbertosLink.Trim() : "");
            strScript += formatStr(" B_QUADRO_VAGAS_DETALHES = '{0}', ", parametrosPortal.bQuadroVagasDetalhes ? "1" : "0");
            strScript += formatStr(" B_REC_INF_CONSOL = '{0}', ", parametrosPortal.bInformacoesConsolidasDetalhes ? "1" : "0");
            strScript += formatStr(" B_MOS_DTA = '{0}', ", parametrosPortal.bLiberaData ? "1" : "0");
            strScript += formatStr(" ENTIDADE_PADRAO = '{0}', ", !string.IsNullOrEmpty(parametrosPortal.nmEntidadePadrao) ? parametrosPortal.nmEntidadePadrao.Trim() : "");
            strScript += formatStr(" LIBERA_DESPESA = '{0}' ", obterCodigoLiberaDespesa(parametrosPortal));
            strScript += formatStr(", ano_publicacao = '{0}' ", parametrosPortal.anoPublicacao);
            strScript += formatStr(", FLAG_CALAMIDADE_PUBLICA = '{0}' ", parametrosPortal.simCalamidadePublica ? "1" : "0");
            strScript += formatStr(", DS_CALAMIDADE_PUBLICA = '{0}' ", parametrosPortal.dsCalamidade);
            strScript += formatStr(", FLAG_BOTAO_PUBLICACOES = '{0}' ", parametrosPortal.botaoPublicacoes ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_LICITACOES = '{0}' ", parametrosPortal.botaoLicitacoes ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_CONTRATOS = '{0}' ", parametrosPortal.botaoContratos ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_PESSOAL = '{0}' ", parametrosPortal.botaoPessoal ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_DESPESAS = '{0}' ", parametrosPortal.botaoDespesas ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_RECEITAS = '{0}' ", parametrosPortal.botaoReceitas ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_RECEITASXDESPESAS = '{0}' ", parametrosPortal.botaoDespesasXReceitas ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_PATRIMONIO = '{0}' ", parametrosPortal.botaoPatrimonio ? "1" : "0");
            strScript += formatStr(", FLAG_BOTAO_COMPRASDIRETAS = '{0}' ", parametrosPortal.botaoComprasDiretas ? "1" : "0");
            strScript += formatStr(", FLAG_FILTRO_LICITACOES = '{0}' ", parametrosPortal.filtroLicitacoes ? "1" : "0");
            strScript += formatStr(", FLAG_FILTRO_CONTRATOS = '{0}' ", parametrosPortal.filtroContratos ? "1" : "0");
            strScript += formatStr(", FLAG_LICITACOES_FILTRO = '{0}' ", parametrosPortal.flagLicitacoesFiltro ? "1" : "0");
            strScript += formatStr(", FILTRO_ENTIDADE = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroEntidade) ? parametrosPortal.filtroEntidade.Trim() : "");
            strScript += formatStr(", FILTRO_ENTIDADE_BANCO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroEntidadeBanco) ? parametrosPortal.filtroEntidadeBanco.Trim() : "");
            strScript += formatStr(", FILTRO_ANO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroAno) ? parametrosPortal.filtroAno.Trim() : "");
            strScript += formatStr(", FILTRO_UNIDADEGESTORA = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroUnidadeGestora) ? parametrosPortal.filtroUnidadeGestora.Trim() : "");
            strScript += formatStr(", FILTRO_UNIDADEGESTORA_CODIGO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroUnidadeGestoraCodigo) ? parametrosPortal.filtroUnidadeGestoraCodigo.Trim() : "");
            strScript += formatStr(", FILTRO_ORGAO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroOrgao) ? parametrosPortal.filtroOrgao.Trim() : "");
            strScript += formatStr(", FILTRO_ORGAO_CODIGO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroOrgaoCodigo) ? parametrosPortal.filtroOrgaoCodigo.Trim() : "");
            strScript += formatStr(", FILTRO_SITUACAOPROCESSO = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.filtroSituacaoProcesso) ? parametrosPortal.filtroSituacaoProcesso.Trim() : "");
            strScript += formatStr(", FLAG_ORDEM_ANEXO = '{0}' ", parametrosPortal.flagOrdemAnexo ? "1" : "0");
            strScript += formatStr(", FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO = '{0}' ", parametrosPortal.filtroMovimetacaoDiaria ? "1" : "0");
            strScript += formatStr(", HABILITAR_TEMAS_CALAMIDADE_PUBLICA = '{0}' ", parametrosPortal.habilitar_temas_calamidade_publica ? "1" : "0");
            strScript += formatStr(", DS_IMAGEM_CALAMIDADE_PUBLICA = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.dsImagemCalamidade) ? parametrosPortal.dsImagemCalamidade.Trim() : "");
            strScript += formatStr(", DS_TEXTO_CALAMIDADE_PUBLICA = '{0}' ", !string.IsNullOrEmpty(parametrosPortal.dsTextoCalamidade) ? parametrosPortal.dsTextoCalamidade.Trim() : "");
            strScript += formatStr(", FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS = '{0}' ", parametrosPortal.flagInstrumentosContratuaisFiltro ? "1" : "0");

            using (Conexao = new Contexto())
            {
                this.Conexao.Executa(strScript);
            }

            // A null ceiling-deduction code skips payroll codes entirely. When the table is empty
            // they are inserted; otherwise every row of PARAMETROS_FOLHA_PAGAMENTO is updated.
            if (parametrosPortal.codDescontoAbateTeto != null)
            {
                if (this.validaRegistroFolhaPortal())
                {
                    // Unlike the insert path, a ceiling code of "0" still creates the row here,
                    // because only a null code skips this step.
                    InsertParametrosFolhaPagamento(parametrosPortal);
                }
                else
                {
                    UpdateParametrosFolhaPagamento(parametrosPortal);
                }
            }

            string bancosGestaoPessoas = this.BuscarBancoGestaoPessoas();

            if (!string.IsNullOrEmpty(bancosGestaoPessoas))
            {
                // The list ends with "|", so Split leaves a trailing empty entry. For example,
                // "DW_LC131_AP_0|DW_LC131_AP_1|" gives 3 entries. The outer loop does not use b,
                // so the same set of UPDATEs runs once per entry.
                string[] nomesBancos = bancosGestaoPessoas.Split('|');
                string strScriptQuantidade = "SELECT * FROM PAR_FOL_PAG_GES_PES";

                using (Conexao = new Contexto())
                {
                    // An empty parameter table is seeded from the databases and the XML instead of
                    // being updated from the edited values.
                    if (this.Conexao.RetornaQuantidade(strScriptQuantidade) == 0)
                    {
                        // In this branch the vínculo and verba values carried by paramPortalFolha
                        // are not written at all. The rows are created with "0" codes and empty
                        // descriptions and then filled from the XML, so edits made on screen
                        // before the table had rows are replaced by the XML values.
                        this.InserirParamFolhaGP();
                    }
                    else
                    {
                        for (int b = 0; b < nomesBancos.Length; b++)
                        {
                            strScript = "";
                            // The count comes from VerbasDescontos. An object whose
                            // paramPortalFolha lists are empty produces no UPDATE, for example one
                            // read while PAR_FOL_PAG_GES_PES had no rows.
                            for (int i = 0; i < parametrosPortal.paramPortalFolha.VerbasDescontos.Count; i++)
                            {
                                var verba = parametrosPortal.paramPortalFolha.VerbasDescontos[i];
                                // Vínculos and verbas are paired by position.
                                // ListaParametrosPortal adds one of each per PAR_FOL_PAG_GES_PES
                                // row in the same order, so TipoViculos needs at least as many
                                // items as VerbasDescontos.
                                var vinculo = parametrosPortal.paramPortalFolha.TipoViculos[i];

                                // Each UPDATE sets all fifteen parameter columns of one row: four
                                // verba columns, six vínculo columns and five ato columns.
                                // Example: a verba with codFolhaMensal "501 " becomes
                                // COD_VER_DSC_FOL_MEN = '501' after trimming, and a null field
                                // becomes '0'.
                                strScript += formatStr(" UPDATE PAR_FOL_PAG_GES_PES SET ", null);
                                strScript += formatStr(" COD_VER_DSC_FOL_MEN = '{0}', ", !string.IsNullOrEmpty(verba.codFolhaMensal) ? verba.codFolhaMensal.Trim() : "0");
                                strScript += formatStr(" COD_VER_DSC_FOL_DEC_TER_SAL = '{0}', ", !string.IsNullOrEmpty(verba.codFolha13) ? verba.codFolha13.Trim() : "0");
                                // Descriptions fall back to "0" like the codes, whereas
                                // gravaParametrosFolha writes an empty string for a description
                                // the XML lacks. An empty description saved through this path is
                                // therefore stored as "0" and reads back as "0".
                                strScript += formatStr(" DSC_VER_DESCONT = '{0}', ", !string.IsNullOrEmpty(verba.descVerbaDesconto) ? verba.descVerbaDesconto.Trim() : "0");
                                strScript += formatStr(" DSC_VER_SAL_LIQ = '{0}', ", !string.IsNullOrEmpty(verba.descVerbaLiquido) ? verba.descVerbaLiquido.Trim() : "0");
                                strScript += formatStr(" COD_VIN_EFETIVOS = '{0}', ", !string.IsNullOrEmpty(vinculo.ServidoresEfetivos) ? vinculo.ServidoresEfetivos.Trim() : "0");
                                strScript += formatStr(" COD_VIN_COMISSIONADOS = '{0}', ", !string.IsNullOrEmpty(vinculo.ServidoresComissionados) ? vinculo.ServidoresComissionados.Trim() : "0");
                                strScript += formatStr(" COD_VIN_ESTAGIARIOS = '{0}', ", !string.IsNullOrEmpty(vinculo.ServidoresEstagiarios) ? vinculo.ServidoresEstagiarios.Trim() : "0");
                                strScript += formatStr(" COD_VIN_TEMPORARIOS = '{0}', ", !string.IsNullOrEmpty(vinculo.ServidoresTemporarios) ? vinculo.ServidoresTemporarios.Trim() : "0");
                                // Ato codes use the same trimmed-or-"0" rule as the vínculo codes
                                // above, so any of these fields left blank on screen is saved as
                                // "0".
                                strScript += formatStr(" COD_ATO_ADMISSAO = '{0}', ", !string.IsNullOrEmpty(vinculo.TipoAtoAdimissao) ? vinculo.TipoAtoAdimissao.Trim() : "0");
                                strScript += formatStr(" COD_ATO_NOMEACAO = '{0}', ", !string.IsNullOrEmpty(vinculo.TipoAtoNomeacao) ? vinculo.TipoAtoNomeacao.Trim() : "0");
                                strScript += formatStr(" COD_ATO_EXONERACAO = '{0}', ", !string.IsNullOrEmpty(vinculo.TipoAtoExoneracao) ? vinculo.TipoAtoExoneracao.Trim() : "0");
                                strScript += formatStr(" COD_ATO_CESSAO = '{0}', ", !string.IsNullOrEmpty(vinculo.TipoAtoCessao) ? vinculo.TipoAtoCessao.Trim() : "0");
                                strScript += formatStr(" COD_ATO_DETAL_CARGOS = '{0}', ", !string.IsNullOrEmpty(vinculo.TipoAtoDetalhamentoCargo) ? vinculo.TipoAtoDetalhamentoCargo.Trim() : "0");
                                strScript += formatStr(" COD_VIN_AG_POLITICOS = '{0}', ", !string.IsNullOrEmpty(vinculo.ServidoresAgentesPoliticos) ? vinculo.ServidoresAgentesPoliticos.Trim() : "0");
                                strScript += formatStr(" COD_VIN_MENOR_APRENDIZ = '{0}' ", !string.IsNullOrEmpty(vinculo.ServidoresMenoresAprendizes) ? vinculo.ServidoresMenoresAprendizes.Trim() : "0");
                                // NomeBanco was filled from obterDescricaoDoBanco's destinoDB,
                                // which is the DSC_NOM_BAN value read earlier. Each UPDATE
                                // therefore targets the row the pair was loaded from.
                                strScript += formatStr(" WHERE DSC_NOM_BAN = '{0}'", verba.NomeBanco);

                                using (Conexao = new Contexto())
                                {
                                    this.Conexao.Executa(strScript);
                                }
                            }
                        }
                    }
                }
            }

            using (Conexao = new Contexto())
            {
                strScript = "";
                // As in the insert path, each pass executes all UPDATEs appended so far, one per
                // blocked-location entry, keyed by database name.
                for (int i = 0; i < parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao.Count; i++)
                {
                    strScript += formatStr(" UPDATE BLOQUEIO_LOCALIZACAO SET ", null);
                    strScript += formatStr(" CD_LOCALIZACAO_REDUZIDO = '{0}' ", parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao[i].LocalizacaoBloqueada);
                    strScript += formatStr(" WHERE NM_DBDESTINO = '{0}'; ", parametrosPortal.parametrosPortalBloqueioLocalizacao.OcorrenciasBaseLocalizacao[i].NomeBanco.Trim());

                    using (Conexao = new Contexto())
                    {
                        this.Conexao.Executa(strScript);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when PARAMETROS_FOLHA_PAGAMENTO has no rows, meaning the caller should
        /// insert rather than update.
        /// </summary>
        private bool validaRegistroFolhaPortal()
        {
            // retorno starts false, so only a count of zero or less turns it true. An exception
            // inside RetornaQuantidade propagates to the caller instead of being read as an empty
            // table, so a failed count never triggers an insert.
            bool retorno = false;
            string strScript = "SELECT * FROM PARAMETROS_FOLHA_PAGAMENTO";

            using (Conexao = new Contexto())
            {
                if (this.Conexao.RetornaQuantidade(strScript) <= 0)
                {
                    retorno = true;
                }
            }

            return retorno;
        }

        /// <summary>
        /// Updates when any portal row exists and inserts otherwise, keeping the table at a single
        /// settings row.
        /// </summary>
        public void Salvar(ParametrosPortal parametrosPortal)
        {
            // The count, not a flag, decides the path. Two or more portal rows also take the
            // update path, and its WHERE-less UPDATE then writes the same values to every one of
            // them.
            if (this.isExistsRegistroTabelaParametrosPortal() != 0)
            {
                alterarParametrosPortal(parametrosPortal);
            }
            else
            {
                // The insert path ends by calling ListarTodos, so saving the first record also
                // triggers the read-time side effects of that method.
                inserirParametrosPortal(parametrosPortal);
            }
        }

        /// <summary>
        /// Both tables are deleted by the same id. InsertParametrosFolhaPagamento always writes ID
        /// 1, matching the portal row it joins to.
        /// </summary>
        public void Excluir(string IdParametrosPortal)
        {
            using (Conexao = new Contexto())
            {
                // The id is embedded as a quoted literal, with any single quote inside it doubled
                // by formatStr.
                string strScript = formatStr("DELETE FROM PARAMETRIZACOES_PORTAL WHERE id_parametrosPortal = '{0}' ", IdParametrosPortal);
                this.Conexao.Executa(strScript);
            }

            using (Conexao = new Contexto())
            {
                // Runs on a second connection after the portal delete.
                // InsertParametrosFolhaPagamento writes ID 1, so deleting portal id 1 also removes
                // those payroll codes; any other id matches only a payroll row carrying that same
                // id.
                string strScript = formatStr("DELETE FROM PARAMETROS_FOLHA_PAGAMENTO WHERE id = '{0}' ", IdParametrosPortal);
                this.Conexao.Executa(strScript);
            }
        }

        /// <summary>
        /// Has side effects before reading. If no portal row exists and the DW_LC131_AP_0 parameter
        /// row is present, a default row is inserted with options 1, upload size 0, flags 0 and the
        /// default title. If a portal row exists but no AP database does, all per-database payroll
        /// parameters are deleted.
        /// </summary>
        public IEnumerable<ParametrosPortal> ListarTodos()
        {
            // A count of zero means there is no settings row yet. When the DW_LC131_AP_0 parameter
            // row is present, the default row is created before the SELECT, so a first read
            // returns a populated object rather than only the location holder.
            if (this.isExistsRegistroTabelaParametrosPortal() == 0)
            {
                // BuscarGP returns an empty string when that parameter row is absent, and the
                // comparison here relies on that.
                if (this.BuscarGP() != string.Empty)
                {
                    using (Conexao = new Contexto())
                    {
                        // The default INSERT lists 16 columns and 16 values in matching order.
                        // LIBERA_DESPESA is not written, so it reads back as NULL and the mapper
                        // publishes all three expense types. DS_INSTANCIA is stored empty, so the
                        // mapper reports pronimtb for it.
                        string strScript = "";
                        strScript = "INSERT INTO PARAMETRIZACOES_PORTAL ( DS_ENDERECO_ELETRONICO_PORTAL, I_ITEMPATRIMONIAL, ";
                        strScript += " I_BENSPATRIMONIAIS, I_FROTA_TIPO_VEICULOS, I_FROTA_SITUACAO_OPERACIONAL, ";
                        strScript += " I_FROTA_EXIBIR_DESPESAS, NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD, DS_PEDIDO_INFORMACAO, ";
                        strScript += " DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO, DS_TITULO_GUIA_PORTAL, DS_DADOSABERTOSLINK, ";
                        strScript += " B_QUADRO_VAGAS_DETALHES, B_REC_INF_CONSOL, B_MOS_DTA, ENTIDADE_PADRAO, DS_INSTANCIA) VALUES (";
                        strScript += formatStr(" '{0}', ", string.Empty);
                        // The five option columns are seeded with 1, the same value the mapper
                        // falls back to for an empty option column, so seeded and defaulted rows
                        // look alike.
                        strScript += formatStr(" '{0}', ", "1");
                        strScript += formatStr(" '{0}', ", "1");
                        strScript += formatStr(" '{0}', ", "1");
                        strScript += formatStr(" '{0}', ", "1");
                        strScript += formatStr(" '{0}', ", "1");
                        // The upload size is seeded as 0, which the mapper's int.Parse accepts.
                        // That column has no fallback in the mapper, so an empty value there would
                        // throw on the next read.
                        strScript += formatStr(" '{0}', ", "0");
                        strScript += formatStr(" '{0}', ", string.Empty);
                        strScript += formatStr(" '{0}', ", string.Empty);
                        strScript += formatStr(" '{0}', ", "TransparênciaBR");
                        strScript += formatStr(" '{0}', ", string.Empty);
                        strScript += formatStr(" '{0}', ", "0");
                        strScript += formatStr(" '{0}', ", "0");
                        strScript += formatStr(" '{0}', ", "0");
                        strScript += formatStr(" '{0}', ", string.Empty);
                        strScript += formatStr(" '{0}' ", string.Empty);
                        strScript += formatStr(" ) ", null);
                        Conexao.Executa(strScript);
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.BuscarBancoGestaoPessoas()))
                {
                    using (Conexao = new Contexto())
                    {
                        string strScript = formatStr("DELETE FROM PAR_FOL_PAG_GES_PES ", null);
                        this.Conexao.Executa(strScript);
                    }
                }
            }

            // The SELECT runs on a fresh connection, opened after any seeding INSERT or parameter
            // DELETE above has executed and its own connection has been disposed. The rows read
            // therefore already include those changes.
            using (Conexao = new Contexto())
            {
                string strScript = "";
                // The mapper reads id_parametrosPortal and ano_publicacao in lower case.
                // SqlDataReader's name lookup falls back to a case-insensitive match, so the
                // casing here need not agree. Every column the mapper reads by name, down to
                // DS_INSTANCIA at the end, must appear in this list, or the mapper throws when it
                // looks that column up.
                strScript += " SELECT PORTAL.ID_PARAMETROSPORTAL, PORTAL.DS_ENDERECO_ELETRONICO_PORTAL, PORTAL.I_ITEMPATRIMONIAL, PORTAL.I_BENSPATRIMONIAIS, ";
                strScript += "    PORTAL.I_FROTA_EXIBIR_DESPESAS, PORTAL.I_FROTA_TIPO_VEICULOS, PORTAL.I_FROTA_SITUACAO_OPERACIONAL, PORTAL.NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD, ";
                strScript += "    PORTAL.DS_PEDIDO_INFORMACAO, PORTAL.DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO, PORTAL.DS_TITULO_GUIA_PORTAL, PORTAL.DS_DADOSABERTOSLINK, ";
                strScript += "    PORTAL.B_QUADRO_VAGAS_DETALHES, PORTAL.B_REC_INF_CONSOL, PORTAL.B_MOS_DTA, ";
                strScript += "    PAGAMENTO.ID, PAGAMENTO.COD_DESCONTO_ABATE_TETO, PAGAMENTO.COD_DESCONTO_IMPOSTO_RENDA, ";
                strScript += "    PAGAMENTO.COD_DESCONTO_PREVIDENCIARIO, PAGAMENTO.COD_FERIAS, ";
                strScript += "    PAGAMENTO.COD_GRATIFICACAO_NATALINA, PAGAMENTO.COD_INDENIZACOES, ";
                strScript += "    PAGAMENTO.COD_OUTROS_CREDITOS, PAGAMENTO.COD_OUTROS_DESCONTOS, ";
                strScript += "    PAGAMENTO.COD_VANTAGENS_PESSOAIS, PAGAMENTO.DATA_INCLUSAO, PAGAMENTO.MENSAGEM_FOLHA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_MENSAL, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_MENSAL_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_COMPLEMENTAR, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_COMPLEMENTAR_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_RESCISAO, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_RESCISAO_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_13_SALARIO, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_13_SALARIO_DETALHADA, ";
                strScript += "    PORTAL.ENTIDADE_PADRAO, ";
                strScript += "    PORTAL.LIBERA_DESPESA, ";

                strScript += "    PORTAL.ANO_PUBLICACAO, ";
                strScript += "    PORTAL.FLAG_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.DS_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.FLAG_BOTAO_PUBLICACOES, ";
                strScript += "    PORTAL.FLAG_BOTAO_LICITACOES, ";
                strScript += "    PORTAL.FLAG_BOTAO_CONTRATOS, ";
                strScript += "    PORTAL.FLAG_BOTAO_DESPESAS, ";
                strScript += "    PORTAL.FLAG_BOTAO_RECEITAS, ";
                strScript += "    PORTAL.FLAG_BOTAO_PESSOAL, ";
                strScript += "    PORTAL.FLAG_BOTAO_RECEITASXDESPESAS, ";
                strScript += "    PORTAL.FLAG_BOTAO_PATRIMONIO, ";
                strScript += "    PORTAL.FLAG_BOTAO_COMPRASDIRETAS, ";
                strScript += "    PORTAL.FLAG_FILTRO_LICITACOES, ";
                strScript += "    PORTAL.FLAG_FILTRO_CONTRATOS, ";
                strScript += "    PORTAL.FLAG_LICITACOES_FILTRO, ";
                strScript += "    PORTAL.FILTRO_ENTIDADE, ";
                strScript += "    PORTAL.FILTRO_ENTIDADE_BANCO, ";
                strScript += "    PORTAL.FILTRO_ANO, ";
                strScript += "    PORTAL.FILTRO_UNIDADEGESTORA, ";
                strScript += "    PORTAL.FILTRO_UNIDADEGESTORA_CODIGO, ";
                strScript += "    PORTAL.FILTRO_ORGAO, ";
                strScript += "    PORTAL.FILTRO_ORGAO_CODIGO, ";
                strScript += "    PORTAL.FILTRO_SITUACAOPROCESSO, ";
                strScript += "    PORTAL.FLAG_ORDEM_ANEXO, ";
                strScript += "    PORTAL.FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS, ";
                strScript += "    PORTAL.FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO, ";
                strScript += "    PORTAL.HABILITAR_TEMAS_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.DS_IMAGEM_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.DS_TEXTO_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.DS_INSTANCIA ";
                strScript += " FROM PARAMETRIZACOES_PORTAL PORTAL ";
                // The LEFT OUTER JOIN returns the portal row even when no payroll codes exist. The
                // PAGAMENTO columns are then NULL, and the mapper turns them into "0" codes, false
                // flags and the default payroll notice.
                strScript += " LEFT OUTER JOIN PARAMETROS_FOLHA_PAGAMENTO PAGAMENTO ";
                strScript += "   ON PORTAL.ID_PARAMETROSPORTAL = PAGAMENTO.ID ";

                // The reader is fully consumed and closed by ListaParametrosPortal before the
                // using block disposes the connection.
                SqlDataReader dr = this.Conexao.ExecutaDr(strScript);
                return this.ListaParametrosPortal(dr);
            }

        }

        /// <summary>
        /// Returns the number of portal rows, not a flag. Callers compare it with 0.
        /// </summary>
        public int isExistsRegistroTabelaParametrosPortal()
        {
            using (Conexao = new Contexto())
            {
                string strScript = "SELECT * ";
                strScript += " FROM PARAMETRIZACOES_PORTAL PORTAL ";

                return this.Conexao.RetornaQuantidade(strScript);
            }
        }

        /// <summary>
        /// Takes the id as text and places it in the WHERE clause quoted, with quotes doubled by
        /// formatStr. Apart from that WHERE, the SELECT list is the same as the one in ListarTodos.
        /// </summary>
        public ParametrosPortal ListarPorId(string id)
        {
            using (Conexao = new Contexto())
            {
                string strScript = "";
                strScript += " SELECT ";
                strScript += "    PORTAL.ID_PARAMETROSPORTAL, PORTAL.DS_ENDERECO_ELETRONICO_PORTAL, PORTAL.I_ITEMPATRIMONIAL, PORTAL.I_BENSPATRIMONIAIS, ";
                strScript += "    PORTAL.I_FROTA_EXIBIR_DESPESAS, PORTAL.I_FROTA_TIPO_VEICULOS, PORTAL.I_FROTA_SITUACAO_OPERACIONAL, PORTAL.NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD, ";
                strScript += "    PORTAL.DS_PEDIDO_INFORMACAO, PORTAL.DS_ENDERECO_ELETRONICO_PEDIDO_INFORMACAO, PORTAL.DS_TITULO_GUIA_PORTAL, PORTAL.DS_DADOSABERTOSLINK, ";
                strScript += "    PORTAL.B_QUADRO_VAGAS_DETALHES, PORTAL.B_REC_INF_CONSOL, PORTAL.B_MOS_DTA, ";
                strScript += "    PAGAMENTO.ID, PAGAMENTO.COD_DESCONTO_ABATE_TETO, PAGAMENTO.COD_DESCONTO_IMPOSTO_RENDA, ";
                strScript += "    PAGAMENTO.COD_DESCONTO_PREVIDENCIARIO, PAGAMENTO.COD_FERIAS, ";
                strScript += "    PAGAMENTO.COD_GRATIFICACAO_NATALINA, PAGAMENTO.COD_INDENIZACOES, ";
                strScript += "    PAGAMENTO.COD_OUTROS_CREDITOS, PAGAMENTO.COD_OUTROS_DESCONTOS, ";
                strScript += "    PAGAMENTO.COD_VANTAGENS_PESSOAIS, PAGAMENTO.DATA_INCLUSAO, PAGAMENTO.MENSAGEM_FOLHA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_MENSAL, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_MENSAL_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_COMPLEMENTAR, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_COMPLEMENTAR_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_RESCISAO, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_RESCISAO_DETALHADA, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_13_SALARIO, ";
                strScript += "    PAGAMENTO.LIBERA_FOLHA_13_SALARIO_DETALHADA, ";
                strScript += "    PORTAL.ENTIDADE_PADRAO, ";
                strScript += "    PORTAL.LIBERA_DESPESA, ";
                strScript += "    PORTAL.ANO_PUBLICACAO, PORTAL.FLAG_CALAMIDADE_PUBLICA, PORTAL.DS_CALAMIDADE_PUBLICA, PORTAL.FLAG_BOTAO_PUBLICACOES, PORTAL.FLAG_BOTAO_LICITACOES, ";
                strScript += "    PORTAL.FLAG_BOTAO_CONTRATOS, PORTAL.FLAG_BOTAO_DESPESAS, PORTAL.FLAG_BOTAO_RECEITAS, PORTAL.FLAG_BOTAO_PESSOAL, PORTAL.FLAG_BOTAO_RECEITASXDESPESAS, ";
                strScript += "    PORTAL.FLAG_BOTAO_PATRIMONIO, PORTAL.FLAG_BOTAO_COMPRASDIRETAS, PORTAL.FLAG_FILTRO_LICITACOES, PORTAL.FLAG_FILTRO_CONTRATOS, PORTAL.FLAG_LICITACOES_FILTRO, ";
                strScript += "    PORTAL.FILTRO_ENTIDADE, PORTAL.FILTRO_ENTIDADE_BANCO, PORTAL.FILTRO_ANO, PORTAL.FILTRO_UNIDADEGESTORA, PORTAL.FILTRO_UNIDADEGESTORA_CODIGO, ";
                strScript += "    PORTAL.FILTRO_ORGAO, PORTAL.FILTRO_ORGAO_CODIGO, PORTAL.FILTRO_SITUACAOPROCESSO, PORTAL.FLAG_ORDEM_ANEXO, PORTAL.FLAG_FILTRO_INSTRUMENTOS_CONTRATUAIS, ";
                strScript += "    PORTAL.FLAG_FILTRO_MOVIMENTACAO_DIARIA_EMPENHO, PORTAL.HABILITAR_TEMAS_CALAMIDADE_PUBLICA, PORTAL.DS_IMAGEM_CALAMIDADE_PUBLICA, PORTAL.DS_TEXTO_CALAMIDADE_PUBLICA, ";
                strScript += "    PORTAL.DS_INSTANCIA ";
                strScript += " FROM PARAMETRIZACOES_PORTAL PORTAL ";
                strScript += " LEFT OUTER JOIN PARAMETROS_FOLHA_PAGAMENTO PAGAMENTO ";
                strScript += "   ON PORTAL.ID_PARAMETROSPORTAL = PAGAMENTO.ID ";
                // Reads the same mapper as ListarTodos, so every column the mapper reads must also
                // be selected here.
                strScript += formatStr(" WHERE PORTAL.ID_PARAMETROSPORTAL = '{0}' ", id);

                SqlDataReader dr = this.Conexao.ExecutaDr(strScript);
                // Returns null only when no portal row matches and no DW_LC131_PP database exists.
                // With PP databases present, the mapper adds an otherwise empty holder carrying
                // the blocked locations, and that holder is returned instead of null.
                List<ParametrosPortal> lista = ListaParametrosPortal(dr);

                // With several payroll rows joined to one portal row, only the first resulting
                // object is returned.
                return lista.FirstOrDefault();
            }
        }

        /// <summary>
        /// Column order is relied on by position in ListaParametrosPortal; reorder both together.
        /// </summary>
        public DataTable buscaRegistrosParamFolhaGP()
        {
            using (Conexao = new Contexto())
            {
                // Positions 0 and 1 hold the two id columns, which the mapper skips. That places
                // DSC_NOM_BAN at position 2 and starts the vínculo and ato codes at 7.
                string strScript = "SELECT ID_PAR_FOL_PAG_GES_PES, ID_PAR_FOL_PAG_GES_PES_BAN, ";
                strScript += " DSC_NOM_BAN, COD_VER_DSC_FOL_MEN, COD_VER_DSC_FOL_DEC_TER_SAL, DSC_VER_DESCONT, ";
                strScript += " DSC_VER_SAL_LIQ, COD_VIN_EFETIVOS, COD_VIN_COMISSIONADOS, COD_VIN_ESTAGIARIOS, ";
                strScript += " COD_VIN_TEMPORARIOS, COD_ATO_ADMISSAO, COD_ATO_NOMEACAO, COD_ATO_EXONERACAO, ";
                strScript += " COD_ATO_CESSAO, COD_ATO_DETAL_CARGOS, COD_VIN_AG_POLITICOS, COD_VIN_MENOR_APRENDIZ FROM PAR_FOL_PAG_GES_PES ";
                // The DataTable is returned after the using block disposes the connection. It
                // holds its rows in memory, so they stay readable afterwards.
                return this.Conexao.RetornaTodosRegistros(strScript);
            }

        }

        /// <summary>
        /// Supplies the owner, database and code rows that ListaParametrosPortal turns into the
        /// blocked-location list of the first settings object.
        /// </summary>
        public DataTable buscaRegistrosParamPatrimonioPP()
        {
            using (Conexao = new Contexto())
            {
                // Only destination databases whose name contains DW_LC131_PP are listed, including
                // those with no block row.
                string strScript = " SELECT D.NM_PROPRIETARIO,D.NM_DBDESTINO, BA.CD_LOCALIZACAO_REDUZIDO FROM DBDESTINO D LEFT JOIN BLOQUEIO_LOCALIZACAO BA ON BA.NM_DBDESTINO = D.NM_DBDESTINO WHERE D.NM_DBDESTINO like '%DW_LC131_PP%'";
                return this.Conexao.RetornaTodosRegistros(strScript);
            }
        }

        
        
        /// <summary>
        /// The query returns a comma-separated list of unique state codes, for example "SP,MG".
        /// This returns the first one, or null when the list is empty.
        /// </summary>
        public string BuscarEstado()
        {
            string siglasEstado = string.Empty;


            using (Conexao = new Contexto())
            {
                // The whole T-SQL batch, cursors included, is sent as one command text. Its final
                // SELECT returns the combined list as a single value named Estados.
                siglasEstado = this.Conexao.RetornaDescricao(this.procedureBuscaSiglaEstado);
            }

            // An empty result and a null result lead to the same null return, so callers cannot
            // tell a query that found nothing from one that returned no value.
            if (!string.IsNullOrEmpty(siglasEstado))
            {
                // Only the first code is kept. AP databases are scanned before FC databases, so
                // when an AP database yields a code, the first element comes from GP_Dim_Empresa
                // rather than CP_Dim_Parametros.
                return siglasEstado.Split(',')[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns every collected code in collection order; for example "SP,MG" gives two
        /// elements. When the batch collected nothing it returns null rather than an empty array.
        /// </summary>
        public string[] BuscarTodasSiglasEstado()
        {
            string siglasEstado = string.Empty;

            using (Conexao = new Contexto())
            {
                siglasEstado = this.Conexao.RetornaDescricao(this.procedureBuscaSiglaEstado);
            }

            if (!string.IsNullOrEmpty(siglasEstado))
            {
                return siglasEstado.Split(',');
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns DSC_NOM_BAN of the DW_LC131_AP_0 parameter row. ListarTodos treats an empty
        /// result as no such row.
        /// </summary>
        public string BuscarGP()
        {
            string gestaoPessoas = string.Empty;

            using (Conexao = new Contexto())
            {
                string strScript = "SELECT [DSC_NOM_BAN] FROM MASTER_DW.dbo.PAR_FOL_PAG_GES_PES ";

                // Because the WHERE clause fixes the value, a non-empty result can only be the
                // text DW_LC131_AP_0.
                strScript += " WHERE DSC_NOM_BAN = 'DW_LC131_AP_0' ";
                gestaoPessoas = this.Conexao.RetornaDescricao(strScript);
            }
            return gestaoPessoas;
        }

        /// <summary>
        /// Returns every AP destination name, each followed by "|", for example
        /// "DW_LC131_AP_0|DW_LC131_AP_1|". The result is empty when there are none, which callers
        /// use as the test for their existence.
        /// </summary>
        public string BuscarBancoGestaoPessoas()
        {
            string gestaoPessoas = string.Empty;

            using (Conexao = new Contexto())
            {
                // Adding the char ' ' to a string inserts one space, giving "SELECT NM_DBDESTINO
                // FROM MASTER_DW.dbo.DBDESTINO". DBDESTINO is named with MASTER_DW here, while
                // buscaRegistrosParamPatrimonioPP and the sync helpers read it from the
                // connection's current database.
                string strScript = "SELECT NM_DBDESTINO " + ' ' + " FROM MASTER_DW.dbo.DBDESTINO ";
                // In LIKE, each "_" matches any single character, so the pattern is looser than
                // its literal text. Any name that contains DW, one character, LC131, one character
                // and AP is included.
                strScript += " WHERE NM_DBDESTINO like '%DW_LC131_AP%' ";

                DataTable resultado = this.Conexao.RetornaTodosRegistros(strScript);

                foreach (DataRow item in resultado.Rows)
                {
                    // Names are appended untrimmed and in the server's row order, since the query
                    // has no ORDER BY.
                    gestaoPessoas = gestaoPessoas + item[0].ToString() + "|";
                }
            }

            return gestaoPessoas;
        }

        /// <summary>
        /// Distinct owners, sorted, each followed by "|". The result is empty when DBDESTINO has no
        /// rows.
        /// </summary>
        public string BuscarEntidadesPadrao()
        {
            string nmEntidades = string.Empty;

            using (Conexao = new Contexto())
            {
                string strScript = "SELECT DISTINCT NM_PROPRIETARIO " + ' ' + " FROM DBDESTINO ORDER BY NM_PROPRIETARIO ";
                DataTable resultado = this.Conexao.RetornaTodosRegistros(strScript);

                foreach (DataRow item in resultado.Rows)
                {
                    // Example: owners A and B give "A|B|", and splitting that on "|" yields three
                    // entries, the last one empty.
                    nmEntidades = nmEntidades + item[0].ToString() + "|";
                }
            }
            return nmEntidades;
        }

        /// <summary>
        /// Busca todos os bancos da família GP;
        /// </summary>
        /// <returns></returns>
        public string[] GetBancosGP()
        {
            string[] retNomeBancosGp;

            using (Conexao = new Contexto())
            {
                // The same AP query as BuscarBancoGestaoPessoas, but the names are returned as an
                // array instead of a "|"-joined string, so there is no trailing empty entry.
                string strScript = "SELECT NM_DBDESTINO " + ' ' + " FROM MASTER_DW.dbo.DBDESTINO ";
                strScript += " WHERE NM_DBDESTINO like '%DW_LC131_AP%' ";

                DataTable resultado = this.Conexao.RetornaTodosRegistros(strScript);

                // The array length equals the row count, and elements follow the server's row
                // order because there is no ORDER BY. With no AP database the result is an empty
                // array, not null.
                retNomeBancosGp = new string[resultado.Rows.Count];

                int cont = 0;
                foreach (DataRow item in resultado.Rows)
                {
                    retNomeBancosGp[cont] = item[0].ToString();
                    cont++;
                }
            }

            return retNomeBancosGp;
        }

        public IEnumerable<ParametrosPortal> ListarTodosCombo()
        {
            // Always throws NotSupportedException, so code that holds the IRepositorio interface
            // must not call this member for portal settings.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Grava no banco de dados da transparência os valores retornados pela XMLOperator para que depois sejam utilizados em diversas consultas para o GP
        /// </summary>
        public bool gravaParametrosFolha()
        {
            // With no AP database, the XML is not read and the method returns false. This is the
            // only path that returns false.
            if (this.GetBancosGP().Count() > 0)
            {
                string xmlPortal = string.Empty;

                using (Conexao = new Contexto())
                {
                    string strScript = "SELECT ds_aplicacaoXML FROM Parametros ";
                    xmlPortal = this.Conexao.RetornaDescricao(strScript);
                }

                // An empty XML string skips all parsing and updates, and the method still returns
                // true afterwards.
                if (xmlPortal != string.Empty)
                {
                    //Creates an XmlDocument instance.
                    XmlDocument xmldoc = new XmlDocument();
                    // A null resolver stops external DTDs and entities from being fetched while
                    // the stored XML is parsed.
                    xmldoc.XmlResolver = null;

                    //Loads the XML document from the specified string.
                    xmldoc.LoadXml(xmlPortal);

                    // Missing Aplicacao, Comandos, SubComandos, Codigo, Titulo or Conteudo nodes
                    // make SelectSingleNode return null, and the chained call then throws.
                    XmlNodeList comandos = xmldoc.SelectSingleNode("Aplicacao").SelectSingleNode("Comandos").SelectNodes("Comando");

                    // Every top-level Comando is inspected. A second Comando_GestaoPessoas entry
                    // would run its updates again after the first.
                    foreach (XmlNode item in comandos)
                    {
                        // Only the Comando_GestaoPessoas command is read. Its subcommands are
                        // either one per AP database (prefix DW_LC131_AP_) or the
                        // Comando_ServidoresEfetivos group holding the vínculo screens.
                        if (item.SelectSingleNode("Codigo").InnerText.Trim() == "Comando_GestaoPessoas")
                        {
                            XmlNodeList comandosTelas = item.SelectSingleNode("SubComandos").SelectNodes("Comando");

                            foreach (XmlNode subItem in comandosTelas)
                            {
                                // The prefix test uses the untrimmed Codigo text. Leading
                                // whitespace therefore makes a subcommand match neither this test
                                // nor the one for Comando_ServidoresEfetivos, and it is skipped.
                                // nomeDB, below, is trimmed.
                                if (subItem.SelectSingleNode("Codigo").InnerText.IndexOf("DW_LC131_AP_") == 0)
                                {
                                    // The four values start empty for each database subcommand. A
                                    // value missing from one subcommand is written as an empty
                                    // string rather than inherited from the previous database.
                                    var codVerDscFolMen = string.Empty;
                                    var codVerDscFolDecTerSal = string.Empty;
                                    var dscVerDescont = string.Empty;
                                    var dscVerSalLiq = string.Empty;
                                    // nomeDB is the row key. Subcommand DW_LC131_AP_0 updates only
                                    // the PAR_FOL_PAG_GES_PES row whose DSC_NOM_BAN is
                                    // DW_LC131_AP_0, so rows for databases the XML does not
                                    // mention keep their earlier values.
                                    var nomeDB = subItem.SelectSingleNode("Codigo").InnerText.Trim();

                                    // Each database subcommand is expected to have a SubComandos
                                    // child whose Comando entries carry the codes in Titulo and
                                    // the descriptions in Conteudo.
                                    XmlNodeList comandosConteudos = subItem.SelectSingleNode("SubComandos").SelectNodes("Comando");

                                    foreach (XmlNode subItemConteudo in comandosConteudos)
                                    {
                                        // Codigo is trimmed before the prefix tests here, so
                                        // surrounding whitespace in the XML does not stop a match.
                                        string codConteudo = subItemConteudo.SelectSingleNode("Codigo").InnerText.Trim();

                                        // The checks are prefix matches. "VerbaDescontos13Cd" does
                                        // not start with "VerbaDescontosCd", so the order of these
                                        // branches does not shadow the 13th-salary code. Codes
                                        // come from Titulo; descriptions come from Conteudo.
                                        if (codConteudo.IndexOf("VerbaDescontosCd") == 0)
                                        {
                                            codVerDscFolMen = subItemConteudo.SelectSingleNode("Titulo").InnerText.Trim();
                                        }
                                        else if (codConteudo.IndexOf("VerbaDescontos13Cd") == 0)
                                        {
                                            codVerDscFolDecTerSal = subItemConteudo.SelectSingleNode("Titulo").InnerText.Trim();
                                        }
                                        else if (codConteudo.IndexOf("VerbaDescontosDs") == 0)
                                        {
                                            dscVerDescont = subItemConteudo.SelectSingleNode("Conteudo").InnerText.Trim();
                                        }
                                        else if (codConteudo.IndexOf("VerbaLiquidoDs") == 0)
                                        {
                                            dscVerSalLiq = subItemConteudo.SelectSingleNode("Conteudo").InnerText.Trim();
                                        }
                                    }

                                    // One UPDATE per AP database sets the four verba columns. Any
                                    // not found in the XML are written as empty strings.
                                    string strScriptUpdateParamGP = " UPDATE PAR_FOL_PAG_GES_PES SET ";
                                    // Example: codes 501 and 502 with descriptions IRRF and
                                    // Líquido produce SET COD_VER_DSC_FOL_MEN = '501',
                                    // COD_VER_DSC_FOL_DEC_TER_SAL = '502', DSC_VER_DESCONT =
                                    // 'IRRF', DSC_VER_SAL_LIQ = 'Líquido'. Every value, codes
                                    // included, is quoted, with single quotes doubled by
                                    // escapaSql.
                                    strScriptUpdateParamGP += " COD_VER_DSC_FOL_MEN = '" + escapaSql(codVerDscFolMen) + "' , ";
                                    strScriptUpdateParamGP += " COD_VER_DSC_FOL_DEC_TER_SAL = '" + escapaSql(codVerDscFolDecTerSal) + "', ";
                                    strScriptUpdateParamGP += " DSC_VER_DESCONT = '" + escapaSql(dscVerDescont) + "', ";
                                    strScriptUpdateParamGP += " DSC_VER_SAL_LIQ = '" + escapaSql(dscVerSalLiq) + "' ";
                                    strScriptUpdateParamGP += " WHERE DSC_NOM_BAN = '" + escapaSql(nomeDB) + "'";

                                    using (Contexto conexao = new Torravo.TB.Negocio.Conexao.Contexto())
                                        conexao.Executa(strScriptUpdateParamGP);
                                }
                                else if (subItem.SelectSingleNode("Codigo").InnerText.IndexOf("Comando_ServidoresEfetivos") == 0)
                                {
                                    XmlDocument xmldocGP = new XmlDocument();
                                    xmldocGP.XmlResolver = null;

                                    // The subcommand's inner XML is wrapped in a new root so
                                    // GetElementsByTagName finds every Tela element at any depth
                                    // below it.
                                    string xmlAux = "<Comando>" + subItem.InnerXml + "</Comando>";
                                    //Loads the XML document from the specified string.
                                    xmldocGP.LoadXml(xmlAux);

                                    XmlNodeList telasSubComandos = xmldocGP.GetElementsByTagName("Tela");

                                    // These hold the last value read for each screen type, but
                                    // each UPDATE uses the value from its own screen only.
                                    string ServidoresEfetivos = "0";
                                    string ServidoresComissionados = "0";
                                    string ServidoresEstagiarios = "0";
                                    string ServidoresTemporarios = "0";
                                    string ServidoresMenoresAprendizes = "0";
                                    string TipoAtoAdimissao = "0";
                                    string TipoAtoNomeacao = "0";
                                    string TipoAtoExoneracao = "0";
                                    string TipoAtoDetalhamentoCargo = "0";
                                    string TipoAtoCessao = "0";

                                    foreach (XmlNode telaSubComando in telasSubComandos)
                                    {
                                        // Only screens named "Tela_DW_LC131_AP_<number>_<suffix>"
                                        // are considered.
                                        if (telaSubComando.SelectSingleNode("Codigo").InnerText.IndexOf("Tela_DW_LC131_AP_") == 0)
                                        {
                                            string strScriptUpdate = string.Empty;

                                            string codTelaCompleta = telaSubComando.SelectSingleNode("Codigo").InnerText.Trim();
                                            codTelaCompleta = codTelaCompleta.Replace("Tela_", string.Empty);
                                            // Keep only the number after the prefix and
                                            // rebuild the database name. Example:
                                            // "Tela_DW_LC131_AP_3_ServidoresEfetivos" loses
                                            // "Tela_" to become
                                            // "DW_LC131_AP_3_ServidoresEfetivos", its fourth
                                            // "_"-separated part is "3", and the result is
                                            // "DW_LC131_AP_3". A two-digit number such as "12"
                                            // gives "DW_LC131_AP_12".
                                            codTelaCompleta = codTelaCompleta.Split('_')[3];
                                            codTelaCompleta = "DW_LC131_AP_" + codTelaCompleta;

                                            // The full Codigo is read again because the earlier
                                            // variable now holds the rebuilt database name instead
                                            // of the original screen code.
                                            string codTela = telaSubComando.SelectSingleNode("Codigo").InnerText.Trim();
                                            // Strip "Tela_" plus the rebuilt database name to
                                            // leave the screen suffix. In the example above that
                                            // is "_ServidoresEfetivos", which the comparisons
                                            // below match exactly.
                                            codTela = codTela.Replace("Tela_" + codTelaCompleta, string.Empty);

                                            // Suffix comparisons are exact and case-sensitive. A
                                            // screen whose suffix differs only in case, such as
                                            // _servidoresEfetivos, produces no statement.
                                            if (("_ServidoresEfetivos" == codTela))
                                            {
                                                ServidoresEfetivos = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                // Vínculo and ato values come from Titulo's
                                                // InnerText untrimmed, whereas the verba codes above
                                                // are trimmed, so any whitespace around a Titulo is
                                                // stored as is. Each statement sets one column of
                                                // one database row, keyed by the rebuilt name.
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_VIN_EFETIVOS = '" + escapaSql(ServidoresEfetivos) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_ServidoresComissionados" == codTela))
                                            {
                                                ServidoresComissionados = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_VIN_COMISSIONADOS = '" + escapaSql(ServidoresComissionados) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_ServidoresEstagiarios" == codTela))
                                            {
                                                ServidoresEstagiarios = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_VIN_ESTAGIARIOS = '" + escapaSql(ServidoresEstagiarios) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_ServidoresTemporarios" == codTela))
                                            {
                                                ServidoresTemporarios = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_VIN_TEMPORARIOS = '" + escapaSql(ServidoresTemporarios) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_ServidoresMenoresAprendizes" == codTela))
                                            {
                                                ServidoresMenoresAprendizes = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                // Menores aprendizes go to COD_VIN_MENOR_APRENDIZ.
                                                // No suffix here targets COD_VIN_AG_POLITICOS, so
                                                // that column is never filled from the XML and keeps
                                                // whatever value it already had.
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_VIN_MENOR_APRENDIZ = '" + escapaSql(ServidoresMenoresAprendizes) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_TipoAtoAdimissao" == codTela))
                                            {
                                                TipoAtoAdimissao = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_ATO_ADMISSAO = '" + escapaSql(TipoAtoAdimissao) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_TipoAtoNomeacao" == codTela))
                                            {
                                                TipoAtoNomeacao = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_ATO_NOMEACAO = '" + escapaSql(TipoAtoNomeacao) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_TipoAtoExoneracao" == codTela))
                                            {
                                                TipoAtoExoneracao = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_ATO_EXONERACAO = '" + escapaSql(TipoAtoExoneracao) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_TipoAtoDetalhamentoCargo" == codTela))
                                            {
                                                TipoAtoDetalhamentoCargo = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_ATO_DETAL_CARGOS = '" + escapaSql(TipoAtoDetalhamentoCargo) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }
                                            else if (("_TipoAtoCessao" == codTela))
                                            {
                                                TipoAtoCessao = telaSubComando.SelectSingleNode("Titulo").InnerText;
                                                strScriptUpdate = " UPDATE PAR_FOL_PAG_GES_PES SET COD_ATO_CESSAO = '" + escapaSql(TipoAtoCessao) + "' WHERE DSC_NOM_BAN = '" + escapaSql(codTelaCompleta) + "'  ";
                                            }

                                            // Screens whose suffix matches none of the known names
                                            // produce no statement and are skipped.
                                            if (!string.IsNullOrEmpty(strScriptUpdate))
                                            {
                                                using (Contexto conexao = new Torravo.TB.Negocio.Conexao.Contexto())
                                                    conexao.Executa(strScriptUpdate);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Returns true whenever an AP database exists, even when the stored XML was empty
                // and no statement ran.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Insere parâmetros da folha se não estiver preenchido.
        /// </summary>
        public void InserirParamFolhaGP()
        {
            // The count is taken before pruning and creation, so it reflects the table as it was
            // when the method was called.
            if (this.VerificarParamFolhaGP() == 0)
            {
                // Pruning runs before creation. The row count that
                // CriarNovosParametrosParaNovosBancosGP uses for new ID_PAR_FOL_PAG_GES_PES_BAN
                // values therefore already excludes rows of removed databases.
                this.ExcluirParametrosAntigosGP();
                this.CriarNovosParametrosParaNovosBancosGP();
                // The XML step only issues UPDATEs, so it must come after row creation, or it
                // would find no rows to change. It runs only on first population. When rows
                // already existed, rows created for newly added databases keep their "0" codes and
                // empty descriptions.
                this.gravaParametrosFolha();
            }
            else
            {
                this.ExcluirParametrosAntigosGP();
                this.CriarNovosParametrosParaNovosBancosGP();
            }
        }

        /// <summary>
        /// Prunes block rows for removed PP databases, then adds empty block rows for new ones.
        /// </summary>
        public void InserirParamPatrimonioPP()
        {
            this.ExcluirParametrosAntigosPP();
            this.CriarNovosParametrosParaNovosBancosPP();
        }

        /// <summary>
        /// Verificar a existência de registros no PAR_FOL_PAG_GES_PES;
        /// </summary>
        /// <returns></returns>
        public int VerificarParamFolhaGP()
        {
            // Returns the row count, where 0 means the table is empty.
            string SqlQuery = "";
            SqlQuery = "select * from PAR_FOL_PAG_GES_PES ";
            int qntdRegistros = 0;
            using (Conexao = new Contexto())
            {
                qntdRegistros = this.Conexao.RetornaQuantidade(SqlQuery);
            }

            return qntdRegistros;
        }

        /// <summary>
        /// Returns the row count of BLOQUEIO_LOCALIZACAO, where 0 means the table is empty, using
        /// the same counting pattern as VerificarParamFolhaGP.
        /// </summary>
        public int VerificarParamPatrimonioPP()
        {
            string SqlQuery = "";
            SqlQuery = "select * from BLOQUEIO_LOCALIZACAO ";
            int qntdRegistros = 0;
            using (Conexao = new Contexto())
            {
                qntdRegistros = this.Conexao.RetornaQuantidade(SqlQuery);
            }

            return qntdRegistros;
        }

        /// <summary>
        /// Criar parâmetros para novos bancos de dados da família GP
        /// </summary>
        public void CriarNovosParametrosParaNovosBancosGP()
        {
            // The LEFT JOIN with IS NULL selects AP databases that do not yet have a parameter
            // row.
            string strSqlBuscaBancos = "SELECT A.NM_DBDESTINO  FROM DBDESTINO A LEFT JOIN PAR_FOL_PAG_GES_PES B ON A.NM_DBDESTINO = B.DSC_NOM_BAN  WHERE B.DSC_NOM_BAN IS NULL ";
            // The LIKE filter limits new rows to AP databases. Without it, every unmatched
            // destination, PP and FC included, would be given a payroll parameter row.
            strSqlBuscaBancos += " AND A.NM_DBDESTINO LIKE '%DW_LC131_AP%' ";

            // This local Contexto has the same name as the field and hides it inside the method.
            // It is disposed explicitly once the rows are in the DataTable, and the
            // VerificarParamFolhaGP calls in the loop still reassign the field.
            Contexto Conexao = new Torravo.TB.Negocio.Conexao.Contexto();
            DataTable Resultado = Conexao.RetornaTodosRegistros(strSqlBuscaBancos);
            Conexao.Dispose();
            for (int i = 0; i < Resultado.Rows.Count; i++)
            {
                // ID_PAR_FOL_PAG_GES_PES_BAN is the current row count plus one, recounted after
                // every insert. With 2 existing rows and 2 new databases, the new rows get 3 and
                // 4. Monthly and 13th codes start at 0 and descriptions start empty.
                InsertParametrosFolhaGP(this.VerificarParamFolhaGP() + 1, Resultado.Rows[i]["NM_DBDESTINO"].ToString(), "0", "0", "");
            }
        }

        /// <summary>
        /// Excluir parâmetros sem banco de dados de origem da tabela PAR_FOL_PAG_GES_PES;
        /// </summary>
        public void ExcluirParametrosAntigosGP()
        {
            // The RIGHT JOIN with IS NULL selects AP parameter rows whose database is no longer
            // listed in DBDESTINO. Each of them is deleted by name.
            string SqlQuery = " SELECT A.NM_DBDESTINO, B.DSC_NOM_BAN  FROM DBDESTINO A RIGHT JOIN PAR_FOL_PAG_GES_PES B ON A.NM_DBDESTINO = B.DSC_NOM_BAN  WHERE A.NM_DBDESTINO IS NULL ";
            SqlQuery += " AND B.DSC_NOM_BAN LIKE '%DW_LC131_AP%' ";
            using (Conexao = new Contexto())
            {
                // All deletes reuse the connection opened for the SELECT. The DataTable already
                // holds its rows, so statements can run while those rows are iterated.
                DataTable resultado = this.Conexao.RetornaTodosRegistros(SqlQuery);
                foreach (DataRow linha in resultado.Rows)
                {
                    // The query variable is reused for each DELETE. That works because the SELECT
                    // text is no longer needed once the rows are loaded.
                    SqlQuery = " DELETE FROM PAR_FOL_PAG_GES_PES WHERE DSC_NOM_BAN = '{0}' ";
                    SqlQuery = formatStr(SqlQuery, linha["DSC_NOM_BAN"].ToString().Trim());
                    this.Conexao.Executa(SqlQuery);
                }
            }
        }

        /// <summary>
        /// Criar parâmetros para novos bancos de dados da família Patrimônio
        /// </summary>
        public void CriarNovosParametrosParaNovosBancosPP()
        {
            // The same pattern for PP databases: each new one gets a BLOQUEIO_LOCALIZACAO row with
            // an empty location code.
            string strSqlBuscaBancos = " SELECT A.NM_DBDESTINO FROM DBDESTINO A LEFT JOIN BLOQUEIO_LOCALIZACAO B ON A.NM_DBDESTINO = B.NM_DBDESTINO  WHERE B.NM_DBDESTINO IS NULL ";
            // The LIKE filter limits new block rows to PP databases, mirroring the AP filter in
            // the GP version.
            strSqlBuscaBancos += " AND A.NM_DBDESTINO LIKE '%DW_LC131_PP%' ";

            // As in the GP version, a local Contexto hides the field and is disposed before the
            // inserts begin. Each insert then opens its own connection.
            Contexto Conexao = new Torravo.TB.Negocio.Conexao.Contexto();
            DataTable Resultado = Conexao.RetornaTodosRegistros(strSqlBuscaBancos);
            Conexao.Dispose();
            for (int i = 0; i < Resultado.Rows.Count; i++)
            {
                // An empty second argument stores an empty CD_LOCALIZACAO_REDUZIDO. The mapper
                // then shows it as an entry with no blocked location for that database.
                InsertParametrosPatrimonioPP(Resultado.Rows[i]["NM_DBDESTINO"].ToString(), "");
            }
        }

        /// <summary>
        /// Excluir parâmetros sem banco de dados de origem da tabela BLOQUEIO_LOCALIZACAO;
        /// </summary>
        public void ExcluirParametrosAntigosPP()
        {
            // The alias lets the delete loop read the name the same way as in the GP version.
            string SqlQuery = " SELECT A.NM_DBDESTINO, B.NM_DBDESTINO AS DSC_NOM_BAN  FROM DBDESTINO A RIGHT JOIN BLOQUEIO_LOCALIZACAO B ON A.NM_DBDESTINO = B.NM_DBDESTINO  WHERE A.NM_DBDESTINO IS NULL ";
            // Only block rows with PP-style names are candidates, so block rows under other names
            // are never pruned here.
            SqlQuery += " AND B.NM_DBDESTINO LIKE '%DW_LC131_PP%' ";
            using (Conexao = new Contexto())
            {
                DataTable resultado = this.Conexao.RetornaTodosRegistros(SqlQuery);
                foreach (DataRow linha in resultado.Rows)
                {
                    SqlQuery = " DELETE FROM BLOQUEIO_LOCALIZACAO WHERE NM_DBDESTINO = '{0}' ";
                    SqlQuery = formatStr(SqlQuery, linha["DSC_NOM_BAN"].ToString().Trim());
                    this.Conexao.Executa(SqlQuery);
                }
            }
        }

        private SqlDataReader InsertParametrosFolhaGP(int iCont, string dscNomBan, string codVerDscFolMen, string codVerDscFolDecTerSal, string dscVerDescont)
        {
            string strScript = "";
            strScript += " INSERT INTO PAR_FOL_PAG_GES_PES (ID_PAR_FOL_PAG_GES_PES, ID_PAR_FOL_PAG_GES_PES_BAN, DSC_NOM_BAN, ";
            strScript += " COD_VER_DSC_FOL_MEN, COD_VER_DSC_FOL_DEC_TER_SAL, DSC_VER_DESCONT, DSC_VER_SAL_LIQ ) ";
            // ID_PAR_FOL_PAG_GES_PES is always 1. The two code arguments are spliced in without
            // quotes, so they must be numeric literals. dscVerDescont fills both description
            // columns.
            strScript += " VALUES (1, " + iCont.ToString() + ", " + "'" + escapaSql(dscNomBan) + "'," + codVerDscFolMen + ",";
            // Worked example: iCont 3, name DW_LC131_AP_2, codes "0" and "0" and description ""
            // produce VALUES (1, 3, 'DW_LC131_AP_2',0,0,'','' ). Both description columns start
            // empty, and the vínculo and ato columns are not listed at all.
            strScript += codVerDscFolDecTerSal + ",'" + escapaSql(dscVerDescont) + "'," + "'" + escapaSql(dscVerDescont) + "' ) ";
            using (Contexto contexto = new Contexto())
                return contexto.ExecutaDr(strScript);
        }

        private SqlDataReader InsertParametrosPatrimonioPP(string baseDados, string valor)
        {
            string strScript = "";
            strScript += " INSERT INTO BLOQUEIO_LOCALIZACAO ( NM_DBDESTINO, CD_LOCALIZACAO_REDUZIDO ) ";
            // Example: baseDados DW_LC131_PP_0 and valor "" produce VALUES ('DW_LC131_PP_0', '' ).
            // Quotes in either argument are doubled by escapaSql.
            strScript += " VALUES ("  + "'" + escapaSql(baseDados) + "', " + "'" + escapaSql(valor) 
                + "' )";
            using (Contexto contexto = new Contexto())
                return contexto.ExecutaDr(strScript);
        }

        /// <summary>
        /// Always writes ID 1 and today's date as yyyy-MM-dd. Empty codes become "0".
        /// </summary>
        private void InsertParametrosFolhaPagamento(ParametrosPortal param)
        {
            string strScript = "";
            // The column list and the VALUES fragments below both hold 20 entries in the same
            // order, and a new column must be added to both.
            strScript = "INSERT INTO PARAMETROS_FOLHA_PAGAMENTO ( ";
            strScript += "   ID,";
            strScript += "   COD_DESCONTO_ABATE_TETO,";
            strScript += "   COD_DESCONTO_IMPOSTO_RENDA,";
            strScript += "   COD_DESCONTO_PREVIDENCIARIO,";
            strScript += "   COD_FERIAS,";
            strScript += "   COD_GRATIFICACAO_NATALINA,";
            strScript += "   COD_INDENIZACOES,";
            strScript += "   COD_OUTROS_CREDITOS,";
            strScript += "   COD_OUTROS_DESCONTOS,";
            strScript += "   COD_VANTAGENS_PESSOAIS,";
            strScript += "   DATA_INCLUSAO,";
            strScript += "   MENSAGEM_FOLHA,";
            strScript += "   LIBERA_FOLHA_MENSAL,";
            strScript += "   LIBERA_FOLHA_MENSAL_DETALHADA,";
            strScript += "   LIBERA_FOLHA_COMPLEMENTAR,";
            strScript += "   LIBERA_FOLHA_COMPLEMENTAR_DETALHADA,";
            strScript += "   LIBERA_FOLHA_RESCISAO,";
            strScript += "   LIBERA_FOLHA_RESCISAO_DETALHADA,";
            strScript += "   LIBERA_FOLHA_13_SALARIO,";
            strScript += "   LIBERA_FOLHA_13_SALARIO_DETALHADA";
            strScript += " ) VALUES (";
            // ID is always the quoted text 1. The read join pairs this row only with a portal row
            // whose ID_PARAMETROSPORTAL is 1.
            strScript += formatStr(" '{0}', ", "1");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codDescontoAbateTeto) ? param.codDescontoAbateTeto.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codDescontoImpostoRenda) ? param.codDescontoImpostoRenda.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codDescontoPrevidenciario) ? param.codDescontoPrevidenciario.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codFerias) ? param.codFerias.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codGratificacaoNatalina) ? param.codGratificacaoNatalina.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codIndenizacoes) ? param.codIndenizacoes.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codOutrosCreditos) ? param.codOutrosCreditos.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codOutrosDescontos) ? param.codOutrosDescontos.Trim() : "0");
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.codVantagensPessoais) ? param.codVantagensPessoais.Trim() : "0");
            // DATA_INCLUSAO is formatted as a four-digit year, month and day joined by hyphens.
            // The date comes from DateTime.Now on the machine running this code, not from the
            // database server's clock.
            strScript += formatStr(" '{0}', ", (DateTime.Now.ToString("yyyy-MM-dd")));
            // If the object came from the mapper with an empty MENSAGEM_FOLHA, its mensagemFolha
            // already holds the default notice. Saving it unchanged stores that notice in the
            // table.
            strScript += formatStr(" '{0}', ", !string.IsNullOrEmpty(param.mensagemFolha) ? param.mensagemFolha.Trim() : "");
            strScript += formatStr(" '{0}', ", param.liberaFolhaMensal ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolhaMensalDetalhada ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolhaComplementar ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolhaComplementarDetalhada ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolhaRescisao ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolhaRescisaoDetalhada ? "1" : "0");
            strScript += formatStr(" '{0}', ", param.liberaFolha13Salario ? "1" : "0");
            strScript += formatStr(" '{0}' ", param.liberaFolha13SalarioDetalhada ? "1" : "0");
            strScript += formatStr(" ) ", null);
            using (Conexao = new Contexto())
            {
                Conexao.Executa(strScript);
            }
        }

        /// <summary>
        /// No WHERE clause, so every payroll-code row is updated. DATA_INCLUSAO keeps its original
        /// value.
        /// </summary>
        private void UpdateParametrosFolhaPagamento(ParametrosPortal param)
        {
            string strScript = "";
            strScript += formatStr(" UPDATE PARAMETROS_FOLHA_PAGAMENTO SET ", null);
            // Codes fall back to "0" as in the insert, so clearing a field stores "0", which the
            // mapper then reads back as "0" rather than as empty.
            strScript += formatStr(" COD_DESCONTO_ABATE_TETO = '{0}', ", !string.IsNullOrEmpty(param.codDescontoAbateTeto) ? param.codDescontoAbateTeto.Trim() : "0");
            strScript += formatStr(" COD_DESCONTO_IMPOSTO_RENDA = '{0}', ", !string.IsNullOrEmpty(param.codDescontoImpostoRenda) ? param.codDescontoImpostoRenda.Trim() : "0");
            strScript += formatStr(" COD_DESCONTO_PREVIDENCIARIO = '{0}', ", !string.IsNullOrEmpty(param.codDescontoPrevidenciario) ? param.codDescontoPrevidenciario.Trim() : "0");
            strScript += formatStr(" COD_FERIAS = '{0}', ", !string.IsNullOrEmpty(param.codFerias) ? param.codFerias.Trim() : "0");
            strScript += formatStr(" COD_GRATIFICACAO_NATALINA = '{0}', ", !string.IsNullOrEmpty(param.codGratificacaoNatalina) ? param.codGratificacaoNatalina.Trim() : "0");
            strScript += formatStr(" COD_INDENIZACOES = '{0}', ", !string.IsNullOrEmpty(param.codIndenizacoes) ? param.codIndenizacoes.Trim() : "0");
            strScript += formatStr(" COD_OUTROS_CREDITOS = '{0}', ", !string.IsNullOrEmpty(param.codOutrosCreditos) ? param.codOutrosCreditos.Trim() : "0");
            strScript += formatStr(" COD_OUTROS_DESCONTOS = '{0}', ", !string.IsNullOrEmpty(param.codOutrosDescontos) ? param.codOutrosDescontos.Trim() : "0");
            strScript += formatStr(" COD_VANTAGENS_PESSOAIS = '{0}', ", !string.IsNullOrEmpty(param.codVantagensPessoais) ? param.codVantagensPessoais.Trim() : "0");
            // An empty message is stored as an empty string, and the next read substitutes the
            // default notice again.
            strScript += formatStr(" MENSAGEM_FOLHA = '{0}', ", !string.IsNullOrEmpty(param.mensagemFolha) ? param.mensagemFolha.Trim() : "");
            strScript += formatStr(" LIBERA_FOLHA_MENSAL = '{0}', ", param.liberaFolhaMensal ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_MENSAL_DETALHADA = '{0}', ", param.liberaFolhaMensalDetalhada ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_COMPLEMENTAR = '{0}', ", param.liberaFolhaComplementar ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_COMPLEMENTAR_DETALHADA = '{0}', ", param.liberaFolhaComplementarDetalhada ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_RESCISAO = '{0}', ", param.liberaFolhaRescisao ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_RESCISAO_DETALHADA = '{0}', ", param.liberaFolhaRescisaoDetalhada ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_13_SALARIO = '{0}', ", param.liberaFolha13Salario ? "1" : "0");
            strScript += formatStr(" LIBERA_FOLHA_13_SALARIO_DETALHADA = '{0}' ", param.liberaFolha13SalarioDetalhada ? "1" : "0");
            using (Conexao = new Contexto())
            {
                this.Conexao.Executa(strScript);
            }
        }

        /// <summary>
        /// Returns a ConfigDB for any input. A caller can tell a match from a miss only by whether
        /// the fields were filled or left at their defaults.
        /// </summary>
        public Torravo.TB.DominioAdmTB.Dominio.ConfigDB obterDescricaoDoBanco(string banco)
        {

            // Created before the query so that a miss still returns an object rather than null.
            Torravo.TB.DominioAdmTB.Dominio.ConfigDB config = new Torravo.TB.DominioAdmTB.Dominio.ConfigDB();

            // The aliases fix the output names NM_PROPRIETARIO, NM_DBORIGEM and NM_DBDESTINO,
            // which are the names the row is read by below.
            string strScript = " SELECT dbOrigen.NM_PROPRIETARIO as NM_PROPRIETARIO, dbOrigen.NM_DBORIGEM as NM_DBORIGEM, dbdest.NM_DBDESTINO as NM_DBDESTINO ";

            // Bracketed identifiers need no preceding space, so "FROM[dbo]" and "join[MASTER_DW]"
            // are valid T-SQL. CONFIGDB and DBORIGEM come from the connection's current database,
            // and DBDESTINO comes explicitly from MASTER_DW.
            strScript += "FROM[dbo].[CONFIGDB] confdb ";

            strScript += "inner join[MASTER_DW].[dbo].[DBDESTINO] dbdest ";
            strScript += "on confdb.ID_DBDESTINO = dbdest.ID_DBDESTINO ";

            strScript += "inner join[dbo].[DBORIGEM] dbOrigen ";
            strScript += "on dbOrigen.ID_DBORIGEM = confdb.ID_DBORIGEM ";

            // The name goes through LIKE, so "_" in a database name matches any single character
            // and "%" matches any run of characters. Only the first matching row is used.
            strScript += "where dbdest.NM_DBDESTINO like '" + escapaSql(banco) + "' ";

            Contexto context = new Torravo.TB.Negocio.Conexao.Contexto();

            DataTable Resultado = context.RetornaTodosRegistros(strScript);

            // When nothing matches, the returned ConfigDB keeps its default field values and
            // destinoDB is not set to the requested name.
            if (Resultado.Rows.Count > 0)
            {
                // When several destinations match the LIKE pattern, the row order the server
                // returns decides which owner and source are reported.
                config.descricaoDB = Resultado.Rows[0]["NM_PROPRIETARIO"].ToString();
                config.origemDB = Resultado.Rows[0]["NM_DBORIGEM"].ToString();
                // Even when LIKE matched a differently spelled name, destinoDB receives the
                // requested text, not the row's NM_DBDESTINO.
                config.destinoDB = banco;
            }


            return config;
        }

        /// <summary>
        /// T-SQL batch that collects each AP database's UF from GP_Dim_Empresa, then each FC
        /// database's ds_UFPrefeitura from CP_Dim_Parametros. CHARINDEX skips codes already in the
        /// list, and one comma-separated string is returned.
        /// </summary>
        private readonly string procedureBuscaSiglaEstado = "" +
            "DECLARE @nome_base VARCHAR(50) " +
            "DECLARE @sigla_estado VARCHAR(2) " +
            "DECLARE @sigla_estados VARCHAR(100) " +
            "DECLARE @sql NVARCHAR(100) " +
            "SET @sigla_estados = '' " +
            "/* Intera sobre todas as bases do AP coletando as siglas dos estados. */ " +
            "DECLARE cursor_bases_ap CURSOR FOR " +
            "SELECT nm_dbdestino FROM DBDESTINO WHERE nm_dbdestino LIKE 'DW_LC131_AP%' " +
            "OPEN cursor_bases_ap " +
            "FETCH NEXT FROM cursor_bases_ap INTO @nome_base " +
            "WHILE @@FETCH_STATUS = 0 " +
            "BEGIN " +
            "   SET @sql = '(SELECT TOP 1 @sigla_estado=UF FROM [' + @nome_base + '].[dbo].[GP_Dim_Empresa] where id_empresa <> -1)' " +
            "   EXECUTE sp_executesql  @sql, N'@sigla_estado varchar(2) output', @sigla_estado output " +
            "   /* Verifica se a sigla já foi adicionada. Se não foi, então adiciona */ " +
            "   IF CHARINDEX(@sigla_estado, @sigla_estados) = 0 " +
            "   BEGIN " +
            "        IF @sigla_estados = '' " +
            "            SET @sigla_estados = @sigla_estado " +
            "        ELSE " +
            "            SET @sigla_estados = @sigla_estados + ',' + @sigla_estado " +
            "    END " +
            "    FETCH NEXT FROM cursor_bases_ap INTO @nome_base " +
            "END " +
            "CLOSE cursor_bases_ap " +
            "DEALLOCATE cursor_bases_ap " +
            "/* Intera sobre todas as bases do AP coletando as siglas dos estados. */ " +
            "DECLARE cursor_bases_fc CURSOR FOR " +
            "SELECT nm_dbdestino FROM DBDESTINO WHERE nm_dbdestino LIKE 'DW_LC131_FC%' " +
            "OPEN cursor_bases_fc " +
            "FETCH NEXT FROM cursor_bases_fc INTO @nome_base " +
            "WHILE @@FETCH_STATUS = 0 " +
            "BEGIN " +
            "    SET @sql = '(SELECT TOP 1 @sigla_estado=ds_UFPrefeitura FROM [' + @nome_base + '].[dbo].[CP_Dim_Parametros])' " +
            "    EXECUTE sp_executesql  @sql, N'@sigla_estado varchar(2) output', @sigla_estado output " +
            "    /* Verifica se a sigla já foi adicionada. Se não foi, então adiciona */ " +
            "    IF CHARINDEX(@sigla_estado, @sigla_estados) = 0 " +
            "    BEGIN " +
            "        IF @sigla_estados = '' " +
            "            SET @sigla_estados = @sigla_estado " +
            "        ELSE " +
            "            SET @sigla_estados = @sigla_estados + ',' + @sigla_estado " +
            "        END " +
            "    FETCH NEXT FROM cursor_bases_fc INTO @nome_base " +
            "END " +
            "CLOSE cursor_bases_fc " +
            "DEALLOCATE cursor_bases_fc " +

            "/* Retorna resultado. */ " +
            "SELECT @sigla_estados AS 'Estados' ";

        /// <summary>
        /// Only the single argument has its quotes doubled; the template is used as written.
        /// Templates must have exactly one {0} and no other braces, or String.Format throws. A null
        /// argument becomes an empty string, so a call like formatStr(" ) ", null) returns the
        /// template unchanged.
        /// </summary>
        private string formatStr(string str, string param = null)
        {
            if (param == null)
            {
                param = "";
            }

            // Example: formatStr(" '{0}', ", "O'Brien") returns " 'O''Brien', ", which SQL Server
            // reads as the literal O'Brien.
            return String.Format(str, param.Replace("'", "''"));
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal. Null stays null, and
        /// concatenation then renders it as nothing, so a null value becomes ''.
        /// </summary>
        private string escapaSql(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Visibility flags are written as unquoted 1/0, and only to the row with
        /// ID_PARAMETROS_FINANCEIRA = 1.
        /// </summary>
        public void alterarParametrosFinanceira(ParametrosFinanceira parametrosFinanceira)
        {
            using (Conexao = new Contexto())
            {

                // Only the row with ID 1 is addressed. If that row is missing, the statement
                // changes nothing instead of creating it.
                string strScript = " UPDATE [dbo].[PARAMETROS_FINANCEIRA] ";

                // Example: isVisibleDataLiquidacao true gives "[IN_VISIBLE_DT_LIQUIDACAO] = 1".
                // The tabs inside these fragments only pad the text and do not change the
                // statement.
                strScript = strScript + "  SET  [IN_VISIBLE_DT_LIQUIDACAO] 				= " + (parametrosFinanceira.isVisibleDataLiquidacao ? 1 : 0).ToString(); 
                strScript = strScript + "      ,[IN_VISIBLE_DT_VENCIMENTO] 					= " + (parametrosFinanceira.isVisibleDataVencimento ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_DT_PAGAMENTO]  					= " + (parametrosFinanceira.isVisibleDataPagamento ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_EMPENHO]    					= " + (parametrosFinanceira.isVisibleNumeroEmpenho ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NM_RAZAO_SOCIAL] 				= " + (parametrosFinanceira.isVisibleRazaoSocial ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_CPF_CNPJ] 						= " + (parametrosFinanceira.isVisibleCPFCNPJ ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_DS_HISTORICO_EMPENHO] 			= " + (parametrosFinanceira.isVisibleHistoricoEmpenho ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NM_CONTRATO] 					= " + (parametrosFinanceira.isVisibleContrato ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_DS_DOCUMENTO_FISCAL] 			= " + (parametrosFinanceira.isVisibleDocumentoFiscal ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_VALOR] 						= " + (parametrosFinanceira.isVisibleValor ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_ST_SITUACAO] 					= " + (parametrosFinanceira.isVisibleSituacao ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_PROCESSO_COMPRA] 				= " + (parametrosFinanceira.isVisibleProcessoCompra ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_PROCESSO_ADMINISTRATIVO] 	= " + (parametrosFinanceira.isVisibleProcessoAdministrativo ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_PROCESSO_PAGAMENTO] 			= " + (parametrosFinanceira.isVisibleProcessoPagamento ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_PROCESSO_LICITATORIO] 			= " + (parametrosFinanceira.isVisibleProcessoLicitatorio ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_DS_JUSTIFICATIVA] 			= " + (parametrosFinanceira.isVisibleDsJustificativa ? 1 : 0).ToString();
                strScript = strScript + "      ,[IN_VISIBLE_NR_PROCESSO_JUSTIFICATIVA_FORMATADO] 			= " + (parametrosFinanceira.isVisibleNrProcessoJustificativaFormatado ? 1 : 0).ToString();
                strScript += " WHERE [ID_PARAMETROS_FINANCEIRA] = 1 ";

                using (Conexao = new Contexto())
                {
                    this.Conexao.Executa(strScript);
                }
            }
        }

        /// <summary>
        /// Reads whichever id the caller passes, while alterarParametrosFinanceira always writes
        /// row 1.
        /// </summary>
        public ParametrosFinanceira findParametrosFinanceira(int id)
        {
            using (Conexao = new Contexto())
            {
                string strScript = "  SELECT  TOP 1 * FROM PARAMETROS_FINANCEIRA ";
                // The int id is concatenated unquoted. TOP 1 limits the result to one row, so the
                // converter's last-row-wins behaviour never comes into play here.
                strScript = strScript + "  WHERE ID_PARAMETROS_FINANCEIRA = " + id.ToString();

                SqlDataReader dr = this.Conexao.ExecutaDr(strScript);
                return converteSqlDataReaderToParametrosFinanceira(dr);
            }
        }

        /// <summary>
        /// Maps PARAMETROS_FINANCEIRA columns to visibility flags. The reader is left open.
        /// </summary>
        private ParametrosFinanceira converteSqlDataReaderToParametrosFinanceira(SqlDataReader reader)
        {
            ParametrosFinanceira parametrosFinanceira = new ParametrosFinanceira();

            while(reader.Read())
            {
                // Equals(true) only matches a boxed bool, which is how a bit column arrives. A
                // numeric column holding 1 would read as false. With several rows the last one
                // wins; with no rows every flag stays at its default.
                parametrosFinanceira.isVisibleDataLiquidacao = reader["IN_VISIBLE_DT_LIQUIDACAO"].Equals(true);
                parametrosFinanceira.isVisibleDataVencimento = reader["IN_VISIBLE_DT_VENCIMENTO"].Equals(true);
                parametrosFinanceira.isVisibleDataPagamento = reader["IN_VISIBLE_DT_PAGAMENTO"].Equals(true);
                parametrosFinanceira.isVisibleNumeroEmpenho= reader["IN_VISIBLE_NR_EMPENHO"].Equals(true);
                parametrosFinanceira.isVisibleRazaoSocial= reader["IN_VISIBLE_NM_RAZAO_SOCIAL"].Equals(true);
                parametrosFinanceira.isVisibleCPFCNPJ= reader["IN_VISIBLE_NR_CPF_CNPJ"].Equals(true);
                parametrosFinanceira.isVisibleHistoricoEmpenho= reader["IN_VISIBLE_DS_HISTORICO_EMPENHO"].Equals(true);
                parametrosFinanceira.isVisibleContrato= reader["IN_VISIBLE_NM_CONTRATO"].Equals(true);
                parametrosFinanceira.isVisibleDocumentoFiscal= reader["IN_VISIBLE_DS_DOCUMENTO_FISCAL"].Equals(true);
                parametrosFinanceira.isVisibleValor= reader["IN_VISIBLE_NR_VALOR"].Equals(true);
                parametrosFinanceira.isVisibleSituacao= reader["IN_VISIBLE_ST_SITUACAO"].Equals(true);
                parametrosFinanceira.isVisibleProcessoCompra= reader["IN_VISIBLE_NR_PROCESSO_COMPRA"].Equals(true);
                parametrosFinanceira.isVisibleProcessoAdministrativo= reader["IN_VISIBLE_NR_PROCESSO_ADMINISTRATIVO"].Equals(true);
                parametrosFinanceira.isVisibleProcessoPagamento= reader["IN_VISIBLE_NR_PROCESSO_PAGAMENTO"].Equals(true);
                parametrosFinanceira.isVisibleProcessoLicitatorio = reader["IN_VISIBLE_PROCESSO_LICITATORIO"].Equals(true);
                parametrosFinanceira.isVisibleDsJustificativa= reader["IN_VISIBLE_DS_JUSTIFICATIVA"].Equals(true);
                parametrosFinanceira.isVisibleNrProcessoJustificativaFormatado = reader["IN_VISIBLE_NR_PROCESSO_JUSTIFICATIVA_FORMATADO"].Equals(true);
            }

            return parametrosFinanceira;
        }

        /// <summary>
        /// Errors are written to the console and swallowed, so the caller cannot tell whether the
        /// delete happened.
        /// </summary>
        public void ExcluirSituacaoEmergenciaDetalhamento(string id)
        {
            try
            {
                using (Conexao = new Contexto())
                {
                    // String.Format with escapaSql does what formatStr does for one argument. A
                    // null id becomes an empty literal, because Format renders a null argument as
                    // nothing.
                    string strScript = String.Format(" DELETE FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE ID = '{0}' ", escapaSql(id));
                    this.Conexao.Executa(strScript);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Expects entries separated by ";" with one trailing separator, each entry comma-separated
        /// with the code in the second field. For example, "a,101;b,202;" gives codes 101 and 202.
        /// Returns the codes already present, as ",code,", in another emergency situation's
        /// details, joined with ", ". Malformed input is caught and the text gathered so far is
        /// returned.
        /// </summary>
        public string VerificaCodigoAplicacaoCadastrado(string id, string detalhamento)
        {
            string retorno = string.Empty;
            List<string> lstCodigosSeparado = new List<string>();

            try
            {
                // Drops the final character, which is expected to be the trailing ";". Empty input
                // throws here and the method returns an empty string.
                detalhamento = detalhamento.Remove(detalhamento.Length - 1, 1);

                // Trace for "a,101;b,202;": the trailing ";" is removed, giving "a,101;b,202".
                // That splits into "a,101" and "b,202", whose second fields are 101 and 202. An
                // entry without a comma makes Split(',')[1] throw, and since no query has run yet
                // the method returns an empty string.
                foreach (string item in detalhamento.Split(';').ToList<string>())
                {
                    lstCodigosSeparado.Add(item.Split(',')[1]);
                }

                // Distinct removes repeats, so "a,101;c,101;" queries 101 once and lists it at
                // most once.
                lstCodigosSeparado = lstCodigosSeparado.Distinct().ToList<string>();

                if (lstCodigosSeparado.Count > 0)
                {
                    for (int i = 0; i < lstCodigosSeparado.Count; i++)
                    {
                        using (Conexao = new Contexto())
                        {
                            string strScript = String.Format(" SELECT 1 FROM SITUACAO_EMERGENCIA_DETALHAMENTO ");
                            // A code matches only where the stored detail has a comma on both
                            // sides of it: stored text "x,101,y" matches 101, while "x,1010,y"
                            // does not. Rows whose ID_SITUACAO_EMERGENCIA equals the id argument
                            // are excluded, so that situation's own saved details never report its
                            // codes.
                            strScript += String.Format(" WHERE ID_SITUACAO_EMERGENCIA <> '{0}' AND DETALHAMENTO_SITUACAO_EMERGENCIA LIKE '%,{1},%' ", escapaSql(id), escapaSql(lstCodigosSeparado[i]));
                            SqlDataReader dr = this.Conexao.ExecutaDr(strScript);
                            if (dr.HasRows)
                            {
                                // Example: when 101 and 202 are both found elsewhere, the result
                                // is "101, 202", in the order the codes first appear in the input.
                                retorno += (retorno == string.Empty) ? lstCodigosSeparado[i] : ", " + lstCodigosSeparado[i];
                            }
                            // Closed explicitly before the using block disposes the connection and
                            // the next iteration opens another one.
                            dr.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return retorno;
        }

        /// <summary>
        /// An Id above 0 updates the existing row; otherwise a new row is inserted as active.
        /// </summary>
        public void Salvar(SituacaoEmergenciaDetalhamento detalhamento)
        {
            if (detalhamento.Id > 0)
            {
                this.Alterar(detalhamento);
            }
            else
            {
                this.Inserir(detalhamento);
            }
        }

        private void Inserir(SituacaoEmergenciaDetalhamento detalhamento)
        {
            // IdSituacaoEmergencia is embedded as is, while the year, title and detail text go
            // through escapaSql.
            string strScript = " INSERT INTO SITUACAO_EMERGENCIA_DETALHAMENTO (ANO, ID_SITUACAO_EMERGENCIA, TITULO_SITUACAO_EMERGENCIA, DETALHAMENTO_SITUACAO_EMERGENCIA, ATIVO) ";
            // ATIVO is always "1" for new rows, so they appear in
            // ListarSituacoesEmergenciaDetalhamento.
            strScript += string.Format(" VALUES ('{0}', '{1}', '{2}', '{3}', '{4}') ", escapaSql(detalhamento.Ano), detalhamento.IdSituacaoEmergencia, escapaSql(detalhamento.TituloSituacaoEmergencia), escapaSql(detalhamento.DetalhamentoSituacaoEmergencia), "1");

            try
            {
                using (Conexao = new Contexto())
                {
                    this.Conexao.Executa(strScript);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Unlike the delete and list methods, the error is logged and then rethrown with
                // throw;. That keeps the original stack trace, so Salvar's caller sees the
                // failure.
                throw;
            }
        }

        private void Alterar(SituacaoEmergenciaDetalhamento detalhamento)
        {
            // ATIVO is not changed on update.
            string strScript = " UPDATE SITUACAO_EMERGENCIA_DETALHAMENTO SET ";

            // ANO is written as quoted text with quotes doubled, the same as in Inserir, so a year
            // saved by either path reads back identically.
            strScript += string.Format(" ANO = '{0}', ", escapaSql(detalhamento.Ano));
            strScript += string.Format(" ID_SITUACAO_EMERGENCIA = '{0}', ", detalhamento.IdSituacaoEmergencia);
            strScript += string.Format(" TITULO_SITUACAO_EMERGENCIA = '{0}', ", escapaSql(detalhamento.TituloSituacaoEmergencia));
            strScript += string.Format(" DETALHAMENTO_SITUACAO_EMERGENCIA = '{0}' ", escapaSql(detalhamento.DetalhamentoSituacaoEmergencia));
            // Only the row with this Id changes. Salvar sends only Ids above 0 here, so an Id of 0
            // or less never reaches this statement.
            strScript += string.Format(" WHERE ID = '{0}' ", detalhamento.Id);

            try
            {
                using (Conexao = new Contexto())
                {
                    this.Conexao.Executa(strScript);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Only active rows are listed, newest year first, then by title. Any error yields an empty
        /// list.
        /// </summary>
        public IEnumerable<SituacaoEmergenciaDetalhamento> ListarSituacoesEmergenciaDetalhamento()
        {
            // Created before the try, so an error anywhere in the query or the mapping still
            // returns a list rather than null.
            List<SituacaoEmergenciaDetalhamento> detalhamentos = new List<SituacaoEmergenciaDetalhamento>();

            try
            {
                using (Conexao = new Contexto())
                {
                    // ATIVO = 1 hides rows with any other flag. Rows are sorted by ANO descending
                    // in the column's own ordering, then by title ascending within each year.
                    string strScript = "SELECT * FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE ATIVO = 1 ORDER BY ANO DESC, TITULO_SITUACAO_EMERGENCIA ASC";
                    SqlDataReader dr = this.Conexao.ExecutaDr(strScript);

                    // The converter closes the reader before the using block disposes the
                    // connection. If mapping throws midway, detalhamentos is never reassigned, and
                    // the empty list created above is returned.
                    detalhamentos = this.ConverteSituacoesEmergenciaDetalhamento(dr);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return detalhamentos;
        }

        /// <summary>
        /// ID and ID_SITUACAO_EMERGENCIA must be non-null integers, or int.Parse throws. Closes the
        /// reader when done.
        /// </summary>
        public List<SituacaoEmergenciaDetalhamento> ConverteSituacoesEmergenciaDetalhamento(SqlDataReader reader)
        {
            List<SituacaoEmergenciaDetalhamento> detalhamentos = new List<SituacaoEmergenciaDetalhamento>();

            // NULL text columns such as ANO come back as empty strings through DBNull.ToString().
            // Among the values read, only the two id parses can fail on their content.
            while (reader.Read())
            {
                SituacaoEmergenciaDetalhamento detalhamento = new SituacaoEmergenciaDetalhamento
                {
                    Id = int.Parse(reader["ID"].ToString()),
                    Ano = reader["ANO"].ToString(),
                    IdSituacaoEmergencia = int.Parse(reader["ID_SITUACAO_EMERGENCIA"].ToString()),
                    TituloSituacaoEmergencia = reader["TITULO_SITUACAO_EMERGENCIA"].ToString(),
                    DetalhamentoSituacaoEmergencia = reader["DETALHAMENTO_SITUACAO_EMERGENCIA"].ToString()
                };

                detalhamentos.Add(detalhamento);
            }

            // Closed only after every row is mapped, and the caller's using block then disposes
            // the connection.
            reader.Close();
            return detalhamentos;
        }

    }
}
