using System.Web.Mvc;
using Torravo.TB.Modelo.Dominio;
using System.Web;
using System.IO;
using Newtonsoft.Json;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.AplicacaoAdmTB;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class EntidadesCController : Controller
    {
        private readonly EntidadesAplicacao appEntidades;
        public EntidadesCController()
        {
            appEntidades = Torravo.TB.AplicacaoAdmTB.EntidadesAplicacaoConstrutor.EntidadeAplicacaoADO();
        }

        // Exibir Entidades - inicio
        public ActionResult Entidades()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Entidades(Entidade entidade, HttpPostedFileBase arquivoFile)
        {
            string mensagem = string.Empty;
            if (!string.IsNullOrEmpty(entidade.dsEntidadeNome))
            {
                if (!string.IsNullOrEmpty(entidade.dsEnderecoExternoOrganizacional))
                {
                    copiaArquivo(arquivoFile);
                }

                appEntidades.Salvar(entidade);
                mensagem = "Registro salvo com sucesso!";
            }
            else
            {
                mensagem = "Erro ao salvar o registro!";
            }
            return RedirectToAction("", "EntidadesC/Entidades").ComMensagemDeSucesso(mensagem);
        }

        [HttpGet]
        public JsonResult ListarAnos()
        {
            var appEntidades = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var anoExercicios = appEntidades.ListarAnos();
            JsonConvert.SerializeObject(anoExercicios);
            return Json(anoExercicios, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult BuscarEntidades(int idArea, int anoExercicio)
        {
            var appEntidades = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var anoExercicios = appEntidades.ListarEntidades(4, anoExercicio);
            JsonConvert.SerializeObject(anoExercicios);
            return Json(anoExercicios, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult BuscarUnidadesGestoras(int idArea, string database, int anoVigencia)
        {
            var appEntidades = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var anoExercicios = appEntidades.ListarUnidadesGestoras(4, database, anoVigencia);
            JsonConvert.SerializeObject(anoExercicios);
            return Json(anoExercicios, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Excluir(string idEstruturaOrganizacional)
        {
            appEntidades.Excluir(idEstruturaOrganizacional);
            return RedirectToAction("Entidades", "EntidadesC");
        }
        private void copiaArquivo(HttpPostedFileBase file)
        {
            if(file != null)
            {
                if (file.ContentLength > 0)
                {
                    var fileName = Path.GetFileName(file.FileName);
                    var caminho = Path.Combine(Server.MapPath("/pronimtb/Imagens/"), fileName);
                    file.SaveAs(caminho);
                }
            }
        }
    }
}
