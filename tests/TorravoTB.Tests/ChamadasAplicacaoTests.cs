/*
 * Calls application-layer repositories, obtained from their Construtor factories, against the test
 * database. Each test seeds rows through Ambiente with fixed high ids or marked titles, calls the
 * repository, and asserts on what comes back. Every finally block deletes those same rows, so
 * later tests and runs start from the same data. The default-entity test also restores the
 * ENTIDADE_PADRAO flags it captured first. The portal-filter test reuses the DW_LC131_LC_0 base
 * across runs and adds a PARAMETRIZACOES_PORTAL row only when that table is empty.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.DominioAdmTB.Dominio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Chamadas de TorravoTB.Aplicacao que nenhuma tela usa (JOBS #13–#17): cada uma pelo construtor que o
    /// código oferece, sobre linhas que o próprio teste grava e apaga no fim.
    /// </summary>
    public class ChamadasAplicacaoTests
    {
        /// <summary>
        /// Reads the first column of every row as text and parses it, so id columns stored as
        /// numbers or as numeric strings both work.
        /// </summary>
        private static List<int> Ids(string sql)
        {
            var ids = new List<int>();
            using (var conexao = new SqlConnection(Ambiente.ConnectionString()))
            {
                conexao.Open();
                using (var reader = new SqlCommand(sql, conexao).ExecuteReader())
                    while (reader.Read()) ids.Add(int.Parse(reader[0].ToString()));
            }
            return ids;
        }

        // #13
        [Fact]
        public void TermosUsoAceiteGravadoELidoDeVolta()
        {
            var app = TermosUsoConstrutor.TermosUsoAplicacaoADO();
            try
            {
                app.salvar(new TermosUso { UsuarioID = 91301, DataAceiteTermosUso = "01/05/2024 10:00:00", DataValidadeTermosUso = "01/05/2025", AceiteTermoUso = 0, VersaoTermosUso = 2 });
                // O segundo salvar do mesmo usuário (aceite de uma nova versão) altera a data, a validade,
                // o aceite e a versão, não insere outra linha.
                app.salvar(new TermosUso { UsuarioID = 91301, DataAceiteTermosUso = "02/05/2024 11:30:00", DataValidadeTermosUso = "02/05/2025", AceiteTermoUso = 1, VersaoTermosUso = 3 });

                var termo = app.ListarPorId("91301");
                Assert.Equal("02/05/2024 11:30:00", termo.DataAceiteTermosUso);
                Assert.Equal("02/05/2025", termo.DataValidadeTermosUso);
                Assert.Equal(1, termo.AceiteTermoUso);
                Assert.Equal(3, termo.VersaoTermosUso);
                // Single with a predicate proves the two salvar calls left exactly one row for
                // 91301 among all users.
                Assert.Single(app.Listar(), t => t.UsuarioID == 91301);
                // 91302 was never saved, so the lookup by string id gives null rather than an
                // empty object.
                Assert.Null(app.ListarPorId("91302"));
            }
            finally
            {
                // Deletes by user id, so whatever either salvar call wrote is removed.
                Ambiente.Sql("DELETE FROM TERMOS_USO WHERE USUARIO_ID = 91301");
            }
        }

        // #14
        [Fact]
        public void SituacoesDoProcessoLicitatorioListadas()
        {
            var situacoes = LicitacaoConstrutor.LicitacaoADO().ListaSituacaoProcessoLicitatorio().Select(s => s.filtroSituacaoProcesso);
            // Assert.Equal on sequences compares element by element, so this fixes both the set of
            // situations and the order the repository returns them in.
            Assert.Equal(new[] { "Aguardando abertura", "Aberta", "Anulada", "Concluída", "Deserta", "Frustrada", "Revogada" }, situacoes);
        }

        // #15
        [Fact]
        public void SituacaoEmergenciaGravadaAlteradaListadaEExcluida()
        {
            var app = PublicacoesAplicacaoConstrutor.SituacoesEmergenciaRepositorioADO();
            try
            {
                // The title contains an apostrophe; in the SQL literals below it is written
                // doubled as d''Teste, T-SQL's escape for a quote.
                app.Salvar(new SituacaoEmergencia { Titulo = "Enchente d'Teste", Ativo = true });
                var situacao = Assert.Single(app.ListarSituacoesEmergencia(), s => s.Titulo == "Enchente d'Teste");
                Assert.True(situacao.Ativo);
                // A padrão (PADRAO = 1) não aparece na lista.
                Ambiente.Sql("INSERT INTO SITUACAO_EMERGENCIA (TITULO, ATIVO, PADRAO) VALUES ('Padrao Teste 915', 1, 1)");
                Assert.DoesNotContain(app.ListarSituacoesEmergencia(), s => s.Titulo == "Padrao Teste 915");

                // Alterar muda também o detalhamento da situação.
                Ambiente.Sql("INSERT INTO SITUACAO_EMERGENCIA_DETALHAMENTO (ANO, ID_SITUACAO_EMERGENCIA, TITULO_SITUACAO_EMERGENCIA, DETALHAMENTO_SITUACAO_EMERGENCIA, ATIVO) VALUES ('2024', @id, 'Enchente d''Teste', 'texto', 1)", new SqlParameter("@id", situacao.Id));
                // Passing the Id makes Salvar update the row; the single match by Id that follows
                // shows no second row was inserted.
                app.Salvar(new SituacaoEmergencia { Id = situacao.Id, Titulo = "Seca Teste", Ativo = false });
                situacao = Assert.Single(app.ListarSituacoesEmergencia(), s => s.Id == situacao.Id);
                Assert.Equal("Seca Teste", situacao.Titulo);
                Assert.False(situacao.Ativo);
                // The detail row inserted with ATIVO = 1 and the old title is now found with ATIVO
                // = 0 and the new title.
                Assert.Equal("Seca Teste", Ambiente.Valor("SELECT TITULO_SITUACAO_EMERGENCIA FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE ATIVO = 0 AND ID_SITUACAO_EMERGENCIA = @id", new SqlParameter("@id", situacao.Id)));

                app.ExcluirSituacaoEmergencia(situacao.Id.ToString());
                Assert.DoesNotContain(app.ListarSituacoesEmergencia(), s => s.Id == situacao.Id);
                // Valor gives null here because the query returns no row once the exclusion has
                // also removed the detail rows.
                Assert.Null(Ambiente.Valor("SELECT ID FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE ID_SITUACAO_EMERGENCIA = @id", new SqlParameter("@id", situacao.Id)));
            }
            finally
            {
                // Cleanup matches both titles, because the test may stop before or after the
                // rename; the detail rows go before the situations.
                Ambiente.Sql("DELETE FROM SITUACAO_EMERGENCIA_DETALHAMENTO WHERE TITULO_SITUACAO_EMERGENCIA IN ('Enchente d''Teste', 'Seca Teste')");
                Ambiente.Sql("DELETE FROM SITUACAO_EMERGENCIA WHERE TITULO IN ('Enchente d''Teste', 'Seca Teste', 'Padrao Teste 915')");
            }
        }

        // #15: anos e bases da área, pelo DBDESTINO e pelo agendamento
        [Fact]
        public void AnosEBasesDaAreaDasSituacoesEmergencia()
        {
            var app = PublicacoesAplicacaoConstrutor.SituacoesEmergenciaRepositorioADO();
            try
            {
                // Two bases of area 915, for 2022 and 2024. Only 91502 is reached through TRABALHO
                // and CONFIG_TRABALHO_AGENDAMENTO from an agendamento of 2024.
                Ambiente.RegistraBase(91501, "DW_T915_2022", "Dono 915", 915, 2022);
                Ambiente.RegistraBase(91502, "DW_T915_2024", "Dono 915", 915, 2024);
                Ambiente.Sql("INSERT INTO AGENDAMENTO (ID_AGENDAMENTO, EXERCICO_ANO) VALUES (91501, 2024)");
                Ambiente.Sql("INSERT INTO TRABALHO (ID_TRABALHO, ID_DBDESTINO) VALUES (91501, 91502)");
                Ambiente.Sql("INSERT INTO CONFIG_TRABALHO_AGENDAMENTO (ID_AGENDAMENTO, ID_TRABALHO) VALUES (91501, 91501)");

                // Years come newest first and include 2022, which has no agendamento. The base
                // listing for 915 and 2024 returns just the base reached through the agendamento
                // chain, and 2022 returns none.
                Assert.Equal(new[] { 2024, 2022 }, app.ListarAnosSituacoesEmergencia(915).Select(u => u.anoVigencia));
                var base_ = Assert.Single(app.ListarSituacoesEmergencia(915, 2024));
                Assert.Equal(91502, base_.idEntidade);
                Assert.Equal("DW_T915_2024", base_.nmBancoDestino);
                Assert.Equal("Dono 915", base_.dsNomeEntidade);
                Assert.Empty(app.ListarSituacoesEmergencia(915, 2022));
            }
            finally
            {
                // Deletes run in reverse order of insertion: links, trabalho, agendamento, then
                // the bases.
                Ambiente.Sql("DELETE FROM CONFIG_TRABALHO_AGENDAMENTO WHERE ID_AGENDAMENTO = 91501");
                Ambiente.Sql("DELETE FROM TRABALHO WHERE ID_TRABALHO = 91501");
                Ambiente.Sql("DELETE FROM AGENDAMENTO WHERE ID_AGENDAMENTO = 91501");
                Ambiente.Sql("DELETE FROM DBDESTINO WHERE ID_DBDESTINO IN (91501, 91502)");
            }
        }

        // #16
        [Fact]
        public void EntidadePadraoTrocaDeDonoEFlagsLidas()
        {
            var app = EntidadePadraoAplicacaoConstrutor.EntidadeAplicacaoADO();
            // Salvar zera a flag de todos os outros donos: guardadas aqui para voltar no fim.
            var padroes = Ids("SELECT ID_DBDESTINO FROM DBDESTINO WHERE ENTIDADE_PADRAO = '1'");
            // Counted before seeding, so the later assertion can demand exactly two more after the
            // two agendamento links to trabalho 91601 are added.
            var cargasAntes = app.VerificaSeExisteCargaLC();
            try
            {
                // Both bases are area 1 and year 2024. Base A gets trabalho 91601 scheduled in
                // 2023 and 2024 and an ENTIDADE row; base B gets neither.
                Ambiente.RegistraBase(91601, "DW_AG_T916_A", "Dono 916 A", 1, 2024);
                Ambiente.RegistraBase(91602, "DW_AG_T916_B", "Dono 916 B", 1, 2024);
                Ambiente.Sql("INSERT INTO AGENDAMENTO (ID_AGENDAMENTO, EXERCICO_ANO) VALUES (91601, 2023)");
                Ambiente.Sql("INSERT INTO AGENDAMENTO (ID_AGENDAMENTO, EXERCICO_ANO) VALUES (91602, 2024)");
                Ambiente.Sql("INSERT INTO TRABALHO (ID_TRABALHO, ID_DBDESTINO) VALUES (91601, 91601)");
                Ambiente.Sql("INSERT INTO CONFIG_TRABALHO_AGENDAMENTO (ID_AGENDAMENTO, ID_TRABALHO) VALUES (91601, 91601)");
                Ambiente.Sql("INSERT INTO CONFIG_TRABALHO_AGENDAMENTO (ID_AGENDAMENTO, ID_TRABALHO) VALUES (91602, 91601)");
                Ambiente.Sql("INSERT INTO ENTIDADE (ID_ENTIDADE, NM_PROPRIETARIO, ENTIDADE_PADRAO) VALUES (91601, 'Dono 916 A', '1')");

                // Salvar receives only the owner name; the flags read back show A set and B
                // cleared.
                app.Salvar(new EntidadePadrao { nmEntidadePadrao = "Dono 916 A" });
                Assert.Contains(app.ListarTodos(), e => e.nmEntidadePadrao == "Dono 916 A" && e.flEntidadePadrao == 1);
                Assert.Contains(app.ListarTodos(), e => e.nmEntidadePadrao == "Dono 916 B" && e.flEntidadePadrao == 0);

                app.Salvar(new EntidadePadrao { nmEntidadePadrao = "Dono 916 B" });
                var todos = app.ListarTodos().ToList();
                // After switching to B exactly one owner in the whole list carries the flag, and
                // ListarTodos returns B last.
                Assert.Single(todos, e => e.flEntidadePadrao == 1);
                Assert.Equal("Dono 916 B", todos.Last().nmEntidadePadrao);
                Assert.Contains(todos, e => e.nmEntidadePadrao == "Dono 916 A" && e.flEntidadePadrao == 0);

                // O combo e a lista de entidades trazem só os nomes dos donos.
                Assert.Contains(app.ListarTodosCombo(), e => e.nmEntidadePadrao == "Dono 916 B");
                Assert.Contains(app.ListarEntidadesPadrao(), e => e.nmEntidadePadrao == "Dono 916 A");
                // The flagged owner is paired with its DW database name.
                Assert.Contains(app.ListarEntidadesPadraoFlag(), e => e.filtroEntidade == "Dono 916 B" && e.filtroEntidadeBanco == "DW_AG_T916_B");
                Assert.Equal(cargasAntes + 2, app.VerificaSeExisteCargaLC());
                // Years come back as strings, newest first. 2023 exists only through the
                // agendamento links of A's trabalho, not in DBDESTINO.
                Assert.Equal(new[] { "2024", "2023" }, app.ListarAnosFiltroEntidade("DW_AG_T916_A").Select(e => e.filtroAnoEntidade));
                Assert.Equal("Dono 916 A", app.ListarPorId("91601").nmEntidadePadrao);
            }
            finally
            {
                Ambiente.Sql("DELETE FROM ENTIDADE WHERE ID_ENTIDADE = 91601");
                Ambiente.Sql("DELETE FROM CONFIG_TRABALHO_AGENDAMENTO WHERE ID_AGENDAMENTO IN (91601, 91602)");
                Ambiente.Sql("DELETE FROM TRABALHO WHERE ID_TRABALHO = 91601");
                Ambiente.Sql("DELETE FROM AGENDAMENTO WHERE ID_AGENDAMENTO IN (91601, 91602)");
                Ambiente.Sql("DELETE FROM DBDESTINO WHERE ID_DBDESTINO IN (91601, 91602)");
                // Runs after the test bases are gone, putting the flag back on every base that had
                // it before the test.
                foreach (var id in padroes) Ambiente.Sql("UPDATE DBDESTINO SET ENTIDADE_PADRAO = '1' WHERE ID_DBDESTINO = @id", new SqlParameter("@id", id));
            }
        }

        // #17
        [Fact]
        public void FiltrosDoPortalSobreBaseDeLicitacoes()
        {
            const string banco = "DW_LC131_LC_0";
            // The base is created only on the first run and later runs reuse it, which is why the
            // test removes its own dimension rows in finally.
            Ambiente.CriaBase(banco, "DW_LC131_LC");
            var app = PublicacoesAplicacaoConstrutor.SituacoesEmergenciaRepositorioADO();
            // True only when the portal table is empty. Then the test inserts its own row and
            // deletes it at the end; otherwise the existing row is read.
            var linhaPortal = Ids("SELECT ID_PARAMETROSPORTAL FROM PARAMETRIZACOES_PORTAL").Count == 0;
            try
            {
                if (linhaPortal)
                    Ambiente.Sql("INSERT INTO PARAMETRIZACOES_PORTAL (DS_INSTANCIA, NR_TAMANHO_MAXIMO_ARQUIVO_UPLOAD) VALUES ('INSTANCIA917', 0)");
                Ambiente.Sql("INSERT INTO LC_Dim_UnidadeGestora (cdUnidadeGestora, ds_UnidadeGestora, ano) VALUES (917, 'UG 917 antiga', 2023)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_UnidadeGestora (cdUnidadeGestora, ds_UnidadeGestora, ano) VALUES (917, 'UG 917 atual', 2024)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_UnidadeGestora (cdUnidadeGestora, ds_UnidadeGestora, ano) VALUES (918, 'UG 918 sem processo', 2024)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_ProcessoLicitatorio (id_UnidadeGestora) VALUES (917)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_Orgao (id_Orgao, ds_OrgaoAbreviado, dt_Ano, nr_Nivel) VALUES (9171, 'ORG 917', 2024, 1)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_Orgao (id_Orgao, ds_OrgaoAbreviado, dt_Ano, nr_Nivel) VALUES (9172, 'ORG 917 nivel 2', 2024, 2)", banco);
                Ambiente.Sql("INSERT INTO LC_Dim_Orgao (id_Orgao, ds_OrgaoAbreviado, dt_Ano, nr_Nivel) VALUES (9173, 'ORG 917 de 2023', 2023, 1)", banco);

                // ListarUmaInstancia must equal the DS_INSTANCIA a bare SELECT returns first,
                // whether that is the test's row or one that was already there.
                Assert.Equal(Ambiente.Valor("SELECT DS_INSTANCIA FROM PARAMETRIZACOES_PORTAL").ToString(), app.ListarUmaInstancia());

                var ugs = app.ListarUnidadesGestorasFiltro(banco).ToList();
                // The first entry is a synthetic CONSOLIDADA option coded -1. UG 917 appears once
                // with its 2024 name, and 918, which has no processo, is absent.
                Assert.Equal("-1", ugs[0].filtroUnidadeGestoraCodigo);
                Assert.Equal("CONSOLIDADA", ugs[0].filtroUnidadeGestora);
                Assert.Single(ugs, u => u.filtroUnidadeGestoraCodigo == "917" && u.filtroUnidadeGestora == "UG 917 atual");
                Assert.DoesNotContain(ugs, u => u.filtroUnidadeGestoraCodigo == "918");

                var orgaos = app.ListarOrgaoFiltro(banco, 2024).ToList();
                Assert.Equal("Todos", orgaos[0].filtroOrgao);
                Assert.Contains(orgaos, o => o.filtroOrgaoCodigo == "9171" && o.filtroOrgao == "ORG 917");
                Assert.DoesNotContain(orgaos, o => o.filtroOrgaoCodigo == "9172" || o.filtroOrgaoCodigo == "9173");
            }
            finally
            {
                // The portal row is removed only when this test inserted it.
                if (linhaPortal) Ambiente.Sql("DELETE FROM PARAMETRIZACOES_PORTAL WHERE DS_INSTANCIA = 'INSTANCIA917'");
                Ambiente.Sql("DELETE FROM LC_Dim_UnidadeGestora WHERE cdUnidadeGestora IN (917, 918)", banco);
                Ambiente.Sql("DELETE FROM LC_Dim_ProcessoLicitatorio WHERE id_UnidadeGestora = 917", banco);
                Ambiente.Sql("DELETE FROM LC_Dim_Orgao WHERE id_Orgao IN (9171, 9172, 9173)", banco);
            }
        }
    }
}
