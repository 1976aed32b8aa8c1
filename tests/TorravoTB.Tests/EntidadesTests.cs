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

            controlador.Entidades(new Entidade { dsEntidadeNome = "Câmara de Teste", dsEntidadeSite = "http://camara.exemplo", dsEnderecoExternoOrganizacional = "organograma6.png", dsEntidadeCep = "01310-100", AnoVigencia = 2024, nrSIC = true },
                                  new Ambiente.ArquivoPostado("organograma6.png", "imagem"));
            Assert.Equal("imagem", File.ReadAllText(Ambiente.Caminho("/pronimtb/Imagens/organograma6.png")));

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
            Assert.Null(api.Get(id));
        }

        [Fact]
        public void EntidadeSemNomeRecusadaComAMensagemDaAcao()
        {
            var controlador = Ambiente.Prepara(new EntidadesCController());
            var antes = new EntidadesAPIController().Get().Count();

            var resultado = controlador.Entidades(new Entidade { dsEntidadeSite = "http://sem-nome.exemplo" }, null);

            Assert.Equal(antes, new EntidadesAPIController().Get().Count());
            // O redirecionamento guarda a mensagem e depois pede a resposta HTTP, que o ambiente de teste não tem.
            try { resultado.ExecuteResult(controlador.ControllerContext); } catch (Exception) { }
            Assert.Equal("Erro ao salvar o registro!", controlador.TempData["mensagem"]);
        }
    }
}
