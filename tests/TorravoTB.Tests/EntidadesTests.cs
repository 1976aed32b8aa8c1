/*
 * Drives the Entidades MVC controller as a form post would, using Ambiente.Prepara's fake context,
 * and checks the outcome through EntidadesAPIController reads. Uploaded files land under
 * Ambiente.Raiz through the fake MapPath, so tests create the pronimtb/Imagens folder first and
 * read saved files from there. Refused posts are checked by counting entities before and after,
 * and by executing the returned result so TempData is filled. The last test seeds a DW base of
 * area 4 for 2031 and reads the year, entity and unit selectors from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Torravo.TB.Controllers;
using Torravo.TB.Modelo.Dominio;
using Xunit;

namespace TorravoTB.Tests
{
    /// <summary>
    /// Entidades (JOBS #6): o POST com o logotipo, a listagem e a leitura pela API, o Excluir.
    /// </summary>
    public class EntidadesTests
    {
        [Fact]
        public void EntidadeGravadaComLogoListadaAlteradaEExcluida()
        {
            var controlador = Ambiente.Prepara(new EntidadesCController());
            var api = new EntidadesAPIController();
            // A pasta de imagens do portal (pronimtb) já existe onde o programa está instalado.
            Directory.CreateDirectory(Ambiente.Caminho("/pronimtb/Imagens"));

            // The structure file name matches the posted file. The assertion reads the saved bytes
            // back from Raiz/pronimtb/Imagens as the text "imagem".
            controlador.Entidades(new Entidade { dsEntidadeNome = "Câmara de Teste", dsEntidadeSite = "http://camara.exemplo", dsEnderecoExternoOrganizacional = "organograma6.png", dsEntidadeCep = "01310-100", AnoVigencia = 2024, nrSIC = true },
                                  new Ambiente.ArquivoPostado("organograma6.png", "imagem"));
            Assert.Equal("imagem", File.ReadAllText(Ambiente.Caminho("/pronimtb/Imagens/organograma6.png")));

            // Found by name, since the id is only known after saving; Single fails if an earlier
            // run left a row with this name.
            var gravada = api.Get().Single(e => e.dsEntidadeNome == "Câmara de Teste");
            var id = gravada.idEstruturaOrganizacional.ToString();
            var lida = api.Get(id);
            Assert.Equal("organograma6.png", lida.dsEnderecoExternoOrganizacional);
            Assert.Equal("01310-100", lida.dsEntidadeCep);
            Assert.Equal(2024, lida.AnoVigencia);
            Assert.True(lida.nrSIC);

            // Com o id, o POST altera a mesma linha.
            lida.dsEntidadeNome = "Câmara Municipal de Teste";
            lida.nrSIC = false;
            controlador.Entidades(lida, null);
            var alterada = api.Get(id);
            Assert.Equal("Câmara Municipal de Teste", alterada.dsEntidadeNome);
            Assert.False(alterada.nrSIC);

            controlador.Excluir(id);
            // After Excluir, a lookup by the same id gives null rather than throwing.
            Assert.Null(api.Get(id));
        }

        [Fact]
        public void EntidadeSemNomeRecusadaComAMensagemDaAcao()
        {
            var controlador = Ambiente.Prepara(new EntidadesCController());
            var antes = new EntidadesAPIController().Get().Count();

            // With no dsEntidadeNome the entity count stays the same, showing nothing was
            // inserted.
            var resultado = controlador.Entidades(new Entidade { dsEntidadeSite = "http://sem-nome.exemplo" }, null);

            Assert.Equal(antes, new EntidadesAPIController().Get().Count());
            // O redirecionamento guarda a mensagem e depois pede a resposta HTTP, que o ambiente de teste não tem.
            try { resultado.ExecuteResult(controlador.ControllerContext); } catch (Exception) { }
            Assert.Equal("Erro ao salvar o registro!", controlador.TempData["mensagem"]);
        }

        [Fact]
        public void EstruturaQueNaoEImagemRecusadaSemGravar()
        {
            var controlador = Ambiente.Prepara(new EntidadesCController());
            Directory.CreateDirectory(Ambiente.Caminho("/pronimtb/Imagens"));
            var antes = new EntidadesAPIController().Get().Count();

            var resultado = controlador.Entidades(new Entidade { dsEntidadeNome = "Câmara com Página", dsEnderecoExternoOrganizacional = "organograma7.html" },
                                                  new Ambiente.ArquivoPostado("organograma7.html", "organograma"));

            // An .html structure file is refused: it is not written under Imagens and no row is
            // added.
            Assert.False(File.Exists(Ambiente.Caminho("/pronimtb/Imagens/organograma7.html")));
            Assert.Equal(antes, new EntidadesAPIController().Get().Count());
            try { resultado.ExecuteResult(controlador.ControllerContext); } catch (Exception) { }
            Assert.Equal(TipoMensagem.AVISO_ERRO, controlador.TempData["tipoMensagem"]);
        }

        [Fact]
        public void SeletoresDeAnoEntidadeEUnidadeLeemABaseDoDW()
        {
            // Uma base contábil (área 4) do ano 2031, agendada, com duas unidades gestoras.
            Ambiente.CriaBase("DW_LC131_FC_9", "DW_LC131_FC");
            // Resets the reused base's unit table to three known rows, including -1; the delete
            // and the insert run as one batch.
            Ambiente.Sql("DELETE FROM CP_Dim_UnidadeGestora INSERT INTO CP_Dim_UnidadeGestora VALUES (-1, 'Consolidada'), (2, 'Fundo'), (1, 'Prefeitura')", "DW_LC131_FC_9");
            Ambiente.RegistraBase(9609, "DW_LC131_FC_9", "Prefeitura de Teste", 4, 2031);
            // These INSERTs have no column lists and rely on column order: AGENDAMENTO (id, year),
            // CONFIG_TRABALHO_AGENDAMENTO (agendamento, trabalho), TRABALHO (trabalho, dbdestino).
            Ambiente.Sql("INSERT INTO AGENDAMENTO VALUES (9609, 2031) INSERT INTO CONFIG_TRABALHO_AGENDAMENTO VALUES (9609, 9609) INSERT INTO TRABALHO VALUES (9609, 9609)");
            try
            {
                var controlador = Ambiente.Prepara(new EntidadesCController());
                Assert.Contains(((System.Collections.Generic.IEnumerable<Util>)controlador.ListarAnos().Data), u => u.anoVigencia == 2031);

                var entidade = Assert.Single((System.Collections.Generic.IEnumerable<Util>)controlador.BuscarEntidades(4, 2031).Data);
                Assert.Equal("DW_LC131_FC_9", entidade.nmBancoDestino);
                Assert.Equal("Prefeitura de Teste", entidade.dsNomeEntidade);

                var unidades = ((System.Collections.Generic.IEnumerable<Util>)controlador.BuscarUnidadesGestoras(4, entidade.nmBancoDestino, 2031).Data).ToList();
                // The -1 Consolidada unit comes back as 9999. Sorting with 9999 as 0 turns any
                // return order into {9999, 1, 2}, so this checks the set, and the next line checks
                // that 9999 really comes first.
                Assert.Equal(new[] { 9999, 1, 2 }, unidades.Select(u => u.idUnidadeGestora).OrderBy(i => i == 9999 ? 0 : i));
                Assert.Equal(9999, unidades[0].idUnidadeGestora);
            }
            finally
            {
                // One batch removes the four registration rows; DW_LC131_FC_9 and its unit rows
                // stay for the next run.
                Ambiente.Sql("DELETE FROM DBDESTINO WHERE ID_DBDESTINO = 9609 DELETE FROM AGENDAMENTO WHERE ID_AGENDAMENTO = 9609 " +
                             "DELETE FROM CONFIG_TRABALHO_AGENDAMENTO WHERE ID_AGENDAMENTO = 9609 DELETE FROM TRABALHO WHERE ID_TRABALHO = 9609");
            }
        }
    }
}
