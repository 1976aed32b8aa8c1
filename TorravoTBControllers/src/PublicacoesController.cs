/*
 * Manages published themes and uploaded files. Theme actions save, list and delete Temas. File
 * actions check an upload's extension, store the file in a folder chosen by its area number, then
 * save the Arquivos record. Files and records are kept in step by hand: an edit with a new file
 * name deletes the old file first, and deleting a record removes its file afterwards. The other
 * GET actions pass filter values to PublicacoesAplicacao and return the results as JSON. Each
 * action builds its own application object.
 */
using Newtonsoft.Json;
using Torravo.TB.Aplicacao;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Dominio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class PublicacoesController : Controller
    {
        /// <summary>
        /// Used both in the error text and by ValidaExtensão, which looks up the extension as a
        /// substring of this whole string.
        /// </summary>
        public string ExtensoesAceitas = "gif, jpg, jpeg, png, doc, docx, xls, xlsx, pdf, bmp";
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Saves a theme. A null or empty inTemaPadrao defaults to "N", and the incoming idTema is
        /// stored in idTemaHidden.
        /// </summary>
        [HttpPost]
        public void GravarTemas(int idTema, int idAreaTema, string dsNomeTema, string dsDescricaoTema, bool inTemaAtivo, string inTemaPadrao)
        {
            PublicacoesAplicacao appTema = PublicacoesAplicacaoConstrutor.TemasRepositorioADO();

            if (string.IsNullOrEmpty(inTemaPadrao))
            {
                inTemaPadrao = "N";
            }

            Temas tema = new Temas()
            {
                idTemaHidden = idTema,
                idAreaTema = idAreaTema,
                dsNomeTema = dsNomeTema,
                dsDescricaoTema = dsDescricaoTema,
                inTemaAtivo = inTemaAtivo,
                inTemaPadrao = inTemaPadrao,
            };

            appTema.Salvar(tema);
        }
        [HttpGet]
        public ActionResult Temas()
        {
            return View();
        }

        [HttpGet]
        public JsonResult ListarTemas()
        {
            PublicacoesAplicacao appPub = PublicacoesAplicacaoConstrutor.TemasRepositorioADO();

            IEnumerable<Temas> data = appPub.ListarTemasTodos();

            JsonConvert.SerializeObject(data);

            return Json(data, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult ListarTemasAtivos()
        {
            PublicacoesAplicacao appPub = PublicacoesAplicacaoConstrutor.TemasRepositorioADO();
            IEnumerable<Temas> data = appPub.ListarTemasAtivos();

            JsonConvert.SerializeObject(data);

            return Json(data, JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        public void ExcluirTema(string idTema)
        {
            PublicacoesAplicacao appPub = PublicacoesAplicacaoConstrutor.TemasRepositorioADO();
            appPub.ExcluirTema(idTema);

        }

        /// <summary>
        /// Returns dsObjetivo of the first row, and First throws InvalidOperationException when
        /// there are no rows. Json is used without AllowGet, which suits this POST-only action.
        /// </summary>
        [HttpPost]
        public ActionResult BuscarDescricaoRelatorio(int idRelatorioEspecifico, int idTema)
        {

            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            string dsDiscricaoRelatorio = appArq.BuscarDescricaoRelatorio(idRelatorioEspecifico, idTema).First().dsObjetivo;

            return Json(new
            {
                dsDiscricaoRelatorio = dsDiscricaoRelatorio,

            });
        }


        [HttpGet]
        public JsonResult ListarAnos()
        {
            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Util> anos = appArq.ListarAnos();

            JsonConvert.SerializeObject(anos);

            return Json(anos, JsonRequestBehavior.AllowGet);

        }

        [HttpGet]
        public JsonResult BuscarEntidades(int idArea, int anoExercicio)
        {

            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Util> entidades = appArq.ListarEntidades(idArea, anoExercicio);

            JsonConvert.SerializeObject(entidades);

            return Json(entidades, JsonRequestBehavior.AllowGet);
        }
        [HttpGet]
        public JsonResult BuscarUnidadesGestoras(int idArea, string database, int anoVigencia)
        {

            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Util> unidadesGestoras = appArq.ListarUnidadesGestoras(idArea, database, anoVigencia);

            JsonConvert.SerializeObject(unidadesGestoras);

            return Json(unidadesGestoras, JsonRequestBehavior.AllowGet);

        }
        [HttpGet]
        public JsonResult RelatoriosEspecificos(int idTema)
        {

            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Util> relatorios = appArq.ListarRelatoriosEspecificos(idTema);
            JsonConvert.SerializeObject(relatorios);
            return Json(relatorios, JsonRequestBehavior.AllowGet);

        }

        [HttpGet]
        public ActionResult Arquivos()
        {
            return View();
        }

        /// <summary>
        /// The order of steps matters. First the extension is checked on arquivo.ArquivoUpload, not
        /// on the posted file. Then, for an existing record (idArquivo not 0), a changed name
        /// deletes the old file from the stored record's area folder. Next the new file is written,
        /// and last the record is saved. Example: record 7 stored as "a.pdf" in area 2 and posted
        /// as "b.pdf" in area 4 deletes a.pdf from Administracao_Geral and writes b.pdf to
        /// Financeira.
        /// </summary>
        [HttpPost]
        public ActionResult Arquivos(Arquivos arquivo, HttpPostedFileBase arquivoFile)
        {
            try
            {
                if (!ValidaExtensão(arquivo.ArquivoUpload))
                {
                    return RedirectToAction("Arquivos").ComMensagem(("Tipo de arquivo inválido. Extensões permitidas: " + ExtensoesAceitas), TipoMensagem.AVISO_ERRO);
                }

                PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

                //Verifica se o arquivo electronico foi alterado
                if (arquivo.idArquivo != 0)
                {
                    IEnumerable<Arquivos> arquivosDB = appArq.ListarArquivosPorId(arquivo.idArquivo);
                    Arquivos arquivosDBaux = arquivosDB.FirstOrDefault(i => i.idArquivo == arquivo.idArquivo);
                    // A missing record stops the save before any file is touched.
                    if (arquivosDBaux == null)
                    {
                        return RedirectToAction("Arquivos").ComMensagem("Erro ao salvar o registro!", TipoMensagem.AVISO_ERRO);
                    }

                    if (arquivosDBaux.ArquivoUpload != arquivo.ArquivoUpload)
                    {
                        AlterarArquivoExistente(arquivosDBaux.ArquivoUpload, arquivosDBaux.idArea);
                    }
                }

                copiaArquivo(arquivo, arquivo.idArea, arquivoFile);

                appArq.Salvar(arquivo);
                return RedirectToAction("Arquivos").ComMensagemDeSucesso("Registro salvo com sucesso!");
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Takes the text after the last dot, so "relatorio.final.pdf" gives "pdf", and a name
        /// without a dot yields the whole name. Contains is ordinal: "a.PDF" gives "PDF", which is
        /// not found, so it is rejected. A null name throws NullReferenceException out of the
        /// action.
        /// </summary>
        private bool ValidaExtensão(string nomeArquivo)
        {
            var extensoes = nomeArquivo.Split('.');
            var extensao = extensoes[extensoes.Length - 1];
            if (ExtensoesAceitas.Contains(extensao))
                return true;
            else
                return false;
        }

        [HttpGet]
        public JsonResult ListarArquivos()
        {
            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Arquivos> arquivos = appArq.ListarTodosArquivos();
            JsonResult resultado = Json(arquivos, JsonRequestBehavior.AllowGet);
            // Lifts the JSON serializer's default maximum length so a long file list does not fail
            // to serialize.
            resultado.MaxJsonLength = int.MaxValue;
            return resultado;
        }

        /// <summary>
        /// The database record is deleted before the file. When idArquivo is not 0 the record is
        /// loaded first, and First throws if it does not exist. An IOException while deleting the
        /// file goes to the console and the method returns normally, so the record is gone even if
        /// the file stays.
        /// </summary>
        [HttpPost]
        public void ExcluirArquivo(int idArquivo)
        {
            try
            {
                Arquivos arquivo = new Arquivos();
                PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
                if (idArquivo != 0)
                {
                    arquivo = appArq.ListarArquivosPorId(idArquivo).First();
                }
                appArq.ExcluirArquivo(Convert.ToString(arquivo.idArquivo));

                string path = RetornaCaminhoArea(arquivo.idArea);

                string filePath = Path.Combine(path, Path.GetFileName(arquivo.ArquivoUpload));
                if (System.IO.File.Exists(filePath))
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch (IOException IOExcep)
                    {
                        System.Console.WriteLine(IOExcep.Message);
                        return;
                    }
                }
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes a replaced file. Path.GetFileName keeps only the file name from the stored
        /// value, so the delete stays inside the area folder. An IOException goes to the console
        /// and is ignored.
        /// </summary>
        private void AlterarArquivoExistente(string arquivo, int area)
        {
            try
            {
                string path = RetornaCaminhoArea(area);

                string filePath = Path.Combine(path, Path.GetFileName(arquivo));
                if (System.IO.File.Exists(filePath))
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch (IOException IOExcep)
                    {
                        System.Console.WriteLine(IOExcep.Message);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The destination name comes from arquivo.ArquivoUpload, not from the posted file's own
        /// name, and the area folder is created if absent. With no posted file nothing is written,
        /// so an edit that keeps the old file only updates the record.
        /// </summary>
        private void copiaArquivo(Arquivos arquivo, int area, HttpPostedFileBase arquivoFile)
        {
            if (arquivo != null)
            {
                string arqCaminhoComNomeId = Path.GetFileName(arquivo.ArquivoUpload);
                string caminho = RetornaCaminhoArea(area);
                var destino = Path.Combine(caminho, arqCaminhoComNomeId);

                if (!Directory.Exists(caminho))
                {
                    Directory.CreateDirectory(caminho);
                }

                if (arquivoFile != null)
                {
                    arquivoFile.SaveAs(destino);
                }
            }

        }
        /// <summary>
        /// Maps an area number to its upload folder through Server.MapPath, so 3 gives Arrecadacao.
        /// Any value other than 0 to 4 returns an empty string.
        /// </summary>
        private string RetornaCaminhoArea(int area)
        {
            string caminho = "";
            switch (area)
            {
                case 1:
                    caminho = Server.MapPath("/pronimtb/Upload/Gestao_de_Pessoal");
                    break;
                case 2:
                    caminho = Server.MapPath("/pronimtb/Upload/Administracao_Geral");
                    break;
                case 3:
                    caminho = Server.MapPath("/pronimtb/Upload/Arrecadacao");
                    break;
                case 4:
                    caminho = Server.MapPath("/pronimtb/Upload/Financeira");
                    break;
                case 0:
                    caminho = Server.MapPath("/pronimtb/Upload/Outros");
                    break;

            }
            return caminho;
        }

        [HttpGet]
        public JsonResult TamanhoMaximoArquivo()
        {
            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();

            IEnumerable<Util> tamanhoArquivo = appArq.RetornaTamanhoMaximoArquivo();

            JsonConvert.SerializeObject(tamanhoArquivo);

            return Json(tamanhoArquivo, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns true when the query yields at least one row. This Json call has no AllowGet, so
        /// MVC refuses GET requests to this action.
        /// </summary>
        public JsonResult VereficaArquivoExiste(int idTema, string nmArquivo)
        {
            PublicacoesAplicacao appArq = PublicacoesAplicacaoConstrutor.ArquivosRepositorioADO();
            IEnumerable<Util> contArquivo = appArq.VerificaExisteArquivos(idTema, nmArquivo);

            if (contArquivo.Count() > 0)
            {
                return Json(true);
            }
            return Json(false);
        }
    }
}
