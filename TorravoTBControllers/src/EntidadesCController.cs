/*
 * MVC controller for maintaining entities, open only to authenticated users. It shows the entity
 * page, saves an entity with an optional image upload, deletes by id, and serves JSON lists of
 * years, entities and managing units from the files repository. Each JSON action builds its own
 * repository through PublicacoesAplicacaoConstrutor, while saving and deleting use the
 * EntidadesAplicacao created in the constructor.
 */
using System;
using System.Linq;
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
        /// <summary>
        /// Allowed image extensions. ValidaExtensão splits this on ", ", so entries must stay
        /// separated exactly that way and in lower case.
        /// </summary>
        private const string ExtensoesAceitas = "gif, jpg, jpeg, png, bmp";
        public EntidadesCController()
        {
            appEntidades = Torravo.TB.AplicacaoAdmTB.EntidadesAplicacaoConstrutor.EntidadeAplicacaoADO();
        }

        // Exibir Entidades - inicio
        public ActionResult Entidades()
        {
            return View();
        }

        /// <summary>
        /// An empty name rejects the whole request without saving. The upload is checked and copied
        /// only when the external address is filled in. A null file skips both the check and the
        /// copy, and the entity is saved either way. A bad extension returns before anything is
        /// saved.
        /// </summary>
        [HttpPost]
        public ActionResult Entidades(Entidade entidade, HttpPostedFileBase arquivoFile)
        {
            string mensagem = string.Empty;
            TipoMensagem tipo = TipoMensagem.AVISO_SUCESSO;
            if (!string.IsNullOrEmpty(entidade.dsEntidadeNome))
            {
                if (!string.IsNullOrEmpty(entidade.dsEnderecoExternoOrganizacional))
                {
                    if (arquivoFile != null && !ValidaExtensão(arquivoFile.FileName))
                    {
                        return RedirectToAction("", "EntidadesC/Entidades").ComMensagem(("Tipo de arquivo inválido. Extensões permitidas: " + ExtensoesAceitas), TipoMensagem.AVISO_ERRO);
                    }
                    copiaArquivo(arquivoFile);
                }

                appEntidades.Salvar(entidade);
                mensagem = "Registro salvo com sucesso!";
            }
            else
            {
                mensagem = "Erro ao salvar o registro!";
                tipo = TipoMensagem.AVISO_ERRO;
            }
            return RedirectToAction("", "EntidadesC/Entidades").ComMensagem(mensagem, tipo);
        }

        [HttpGet]
        public JsonResult ListarAnos()
        {
            var appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var anoExercicios = appArq.ListarAnos();
            JsonConvert.SerializeObject(anoExercicios);
            // AllowGet is needed because MVC otherwise refuses to return JSON to a GET request.
            return Json(anoExercicios, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult BuscarEntidades(int idArea, int anoExercicio)
        {
            var appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var entidades = appArq.ListarEntidades(idArea, anoExercicio);
            JsonConvert.SerializeObject(entidades);
            return Json(entidades, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult BuscarUnidadesGestoras(int idArea, string database, int anoVigencia)
        {
            var appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            var unidadesGestoras = appArq.ListarUnidadesGestoras(idArea, database, anoVigencia);
            JsonConvert.SerializeObject(unidadesGestoras);
            return Json(unidadesGestoras, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult Excluir(string idEstruturaOrganizacional)
        {
            appEntidades.Excluir(idEstruturaOrganizacional);
            return RedirectToAction("Entidades", "EntidadesC");
        }
        /// <summary>
        /// Saves the upload under the site's /pronimtb/Imagens/ folder using only the file name
        /// part, so client-side folders are dropped. Null or empty uploads are ignored.
        /// </summary>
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

        /// <summary>
        /// Compares the extension without its dot and in lower case. "Logo.PNG" gives "png" and
        /// passes, while a name without an extension gives an empty string and fails.
        /// </summary>
        private bool ValidaExtensão(string nomeArquivo)
        {
            var extensao = Path.GetExtension(nomeArquivo).TrimStart('.').ToLower();
            return ExtensoesAceitas.Split(new[] { ", " }, StringSplitOptions.None).Contains(extensao);
        }
    }
}
