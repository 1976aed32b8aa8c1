/*
 * Serves the portal parameters screen. The GET action builds one ParametrosPortal from three
 * parts: the first stored record, the XML system configuration and the financial parameters. The
 * POST action writes those three parts back in that order. Both actions read the stored state
 * abbreviations and set TempData flags for the view when one of them is in
 * Constantes.ESTADOS_LIBERADOS_DADOS_ABERTOS. Another action returns the default entities as JSON.
 * The repository calls in the constructor run for every controller instance, before any action.
 */
using Newtonsoft.Json;
using Torravo.TB.Aplicacao;
using Torravo.TB.AplicacaoAdmTB;
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Repositorio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class ParametrosPortalController : Controller
    {

        /// <summary>
        /// Application object for the portal parameters. The constructor casts its Repositorio() to
        /// ParametrosPortalRepositorioADO, so Repositorio() must return that type or the cast
        /// throws InvalidCastException.
        /// </summary>
        private readonly AplicacaoAdmTB.ParametrosPortalAplicacao parametrosPortalAplicacao;
        /// <summary>
        /// Builds the configXml part of the model on GET and stores it again on POST, at the path
        /// given by AppTools.buscaCaminhoMenuXML().
        /// </summary>
        private readonly ConfiguracaoXML configuracaoXML;
        private ParametrosFinanceira parametrosFinanceira;
        private readonly EntidadePadraoAplicacao entidadePadraoAplicacao;

        /// <summary>
        /// Repository created directly by this field. The queries for financial parameters and
        /// state abbreviations go through it rather than through parametrosPortalAplicacao.
        /// </summary>
        ParametrosPortalRepositorioADO parametrosPortalRepositorioADO = new ParametrosPortalRepositorioADO();

        public ParametrosPortalController()
        {
            parametrosPortalAplicacao = ParametrosPortalAplicacaoConstrutor.ParametrosPortalAplicacaoADO();
            // Once both fields are set, the constructor calls three methods on the application's
            // repository. MVC creates a controller for each request, so every request to any
            // action here runs them first.
            configuracaoXML = ConfiguracaoXMLConstructor.ConfiguracaoXMLADO(AppTools.buscaCaminhoMenuXML());

            ((ParametrosPortalRepositorioADO)parametrosPortalAplicacao.Repositorio()).InserirParamFolhaGP();
            ((ParametrosPortalRepositorioADO)parametrosPortalAplicacao.Repositorio()).InserirParamPatrimonioPP();
            ((ParametrosPortalRepositorioADO)parametrosPortalAplicacao.Repositorio()).BuscarEntidadesPadrao();

        }


        /// <summary>
        /// Returns the default entities as JSON, building a fresh application object on each call
        /// instead of using a field.
        /// </summary>
        [HttpGet]
        public JsonResult ListarEntidadesPadrao()
        {

            EntidadePadraoAplicacao appEntidadePadrao = EntidadePadraoAplicacaoConstrutor.EntidadeAplicacaoADO();

            IEnumerable<DominioAdmTB.Dominio.EntidadePadrao> entidade = appEntidadePadrao.ListarEntidadesPadrao();

            JsonConvert.SerializeObject(entidade);

            // AllowGet is needed because MVC's Json result refuses GET requests by default, and
            // this action is marked HttpGet.
            return Json(entidade, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads the first stored parameters record, or a new empty one when none exists. It then
        /// fills configXml and parametrosFinanceira before rendering.
        /// </summary>
        public ActionResult ParametrosPortal()
        {

            ParametrosPortal parametrosPortal = parametrosPortalAplicacao.ListarTodos().FirstOrDefault();
            if (parametrosPortal == null)
            {
                parametrosPortal = new ParametrosPortal();

            }
            if (parametrosFinanceira == null)
            {
                parametrosFinanceira = new ParametrosFinanceira();
            }

            parametrosPortal.configXml = configuracaoXML.montaConfigSistema();

            // The stored financial parameters replace whatever the loaded record carried.
            parametrosPortal.parametrosFinanceira = (parametrosPortalRepositorioADO.findParametrosFinanceira(1));

            string[] estadosBd = parametrosPortalRepositorioADO.BuscarTodasSiglasEstado();

            // TempData keys are written only on a match or when the query returns null. If
            // abbreviations come back but none is in ESTADOS_LIBERADOS_DADOS_ABERTOS, neither key
            // is set, unlike the empty strings set for null.
            if (estadosBd != null)
            {
                foreach (string estadosDBItem in estadosBd)
                {
                    foreach (string estados in Constantes.ESTADOS_LIBERADOS_DADOS_ABERTOS)
                    {
                        if (estadosDBItem.Equals(estados))
                        {
                            TempData["habilitarDadosAbertos"] = "true";
                            // ValidaGP is queried again for each matching abbreviation, and the
                            // last value wins.
                            TempData["ValidaGP"] = parametrosPortalAplicacao.BuscarGP();
                        }
                    }
                }
            }
            else
            {
                TempData["habilitarDadosAbertos"] = string.Empty;
                TempData["ValidaGP"] = string.Empty;
            }
            return View(parametrosPortal);
        }

        /// <summary>
        /// Saves the submitted parameters. On invalid input it lists each error with the screen tab
        /// its field belongs to. Every path re-renders the same view with the posted model.
        /// </summary>
        [HttpPost]
        public ActionResult ParametrosPortal(ParametrosPortal parametrosPortal)
        {
            String msg = string.Empty;
            string erros = string.Empty;


            TipoMensagem tipoMsg = TipoMensagem.AVISO_SUCESSO;// caso nao seja modificado quer dizer que ocorreu tudo normalmente.
            int idParametrosPortal = parametrosPortal.idParametrosPortal;

            if (ModelState.IsValid)
            {
                try
                {
                    // Adds a trailing slash when missing, so "portal" becomes "portal/" and
                    // "portal/" is left as is. A null address makes EndsWith throw, and the catch
                    // below turns that into an error message.
                    if (!(parametrosPortal.dsEnderecoEletronicoPortal.EndsWith("/")))
                    {
                        parametrosPortal.dsEnderecoEletronicoPortal = parametrosPortal.dsEnderecoEletronicoPortal + "/";
                    }

                    string[] estadosBd = parametrosPortalRepositorioADO.BuscarTodasSiglasEstado();

                    if (estadosBd != null)
                    {
                        foreach (string estadosDBItem in estadosBd)
                        {
                            foreach (string estados in Constantes.ESTADOS_LIBERADOS_DADOS_ABERTOS)
                            {
                                if (estadosDBItem.Equals(estados))
                                {
                                    TempData["habilitarDadosAbertos"] = "true";
                                }
                            }
                        }
                        TempData["ValidaGP"] = parametrosPortalAplicacao.BuscarGP();
                    }
                    else
                    {

                        TempData["habilitarDadosAbertos"] = string.Empty;
                    }
                    
                    TempData["ValidaGP"] = parametrosPortalAplicacao.BuscarGP();
                    // The three saves run one after another with no rollback here. If the
                    // financial or XML step throws, the parameters record already saved stays
                    // saved, and the catch reports an error.
                    parametrosPortalAplicacao.Salvar(parametrosPortal);

                    parametrosPortalRepositorioADO.alterarParametrosFinanceira(parametrosPortal.parametrosFinanceira);

                    // A non-empty return from SalvarParametrosAppXML is appended as warning text
                    // after the success message and switches the type to AVISO_ALERTA.
                    msg = SalvarParametrosAppXML(parametrosPortal.configXml);

                    if (string.IsNullOrEmpty(msg))
                    {
                        msg = "Registro salvo com sucesso!";
                        tipoMsg = TipoMensagem.AVISO_SUCESSO;
                    }
                    else
                    {
                        msg = "Registro salvo com sucesso!<br/><br/>" + msg;
                        tipoMsg = TipoMensagem.AVISO_ALERTA;
                    }
                }
                catch (Exception e)
                {
                    // The exception text is included in the message shown to the user.
                    msg = "Erro ao salvar o registro! (" + e.Message + ")";
                    tipoMsg = TipoMensagem.AVISO_ERRO;
                }
            }
            else //mostra os campos que nao estao com o formato correto nem se classificam como obrigatorios.
            {
                msg += "Existem campos obrigatórios não preenchidos.<br/> ";
                // ViewData.ModelState is the same dictionary as ModelState, and every error of
                // every field adds one line.
                foreach (ModelState modelState in ViewData.ModelState.Values)
                {
                    foreach (ModelError error in modelState.Errors)
                    {
                        string aba = string.Empty;

                        // This exact match must come before the broader Contains("Endereço
                        // Eletrônico") test. The portal address message also contains that phrase
                        // and would otherwise be labelled PEDIDO DE INFORMAÇÃO instead of
                        // PARÂMETROS DE PUBLICAÇÃO.
                        if (error.ErrorMessage.Equals("O campo Endereço Eletrônico Portal é obrigatório."))
                        {
                            aba = "PARÂMETROS DE PUBLICAÇÃO";
                        }
                        else if (error.ErrorMessage.Contains("Tamanho Maximo para Upload"))
                        {
                            aba = "PARÂMETROS DE PUBLICAÇÃO";
                        }
                        else if (error.ErrorMessage.Contains("Endereço Eletrônico"))
                        {
                            aba = "PEDIDO DE INFORMAÇÃO";
                        }
                        else if (error.ErrorMessage.Contains("Codigo da Verba de Descontos da Folha Mensal"))
                        {
                            aba = "GESTÃO DE PESSOAS";
                        }
                        else if (error.ErrorMessage.Contains("Codigo da Verba de Descontos do Décimo Terceiro"))
                        {
                            aba = "GESTÃO DE PESSOAS";
                        }
                        else if (error.ErrorMessage.Contains("Decrição da Verba de Descontos"))
                        {
                            aba = "GESTÃO DE PESSOAS";
                        }
                        else if (error.ErrorMessage.Contains("Decrição da Verba Liquido"))
                        {
                            aba = "GESTÃO DE PESSOAS";
                        }
                        // A message that matches no rule keeps an empty tab, giving for example
                        // "Some message - <br/>".
                        erros = erros + error.ErrorMessage + " - " + aba + "<br/>";

                    }
                }
                msg += erros;
                tipoMsg = TipoMensagem.AVISO_ERRO;
            }

            return View(parametrosPortal).ComMensagem(msg, tipoMsg);

        }

        /// <summary>
        /// Passes the configuration to configuracaoXML.atualizaConfigSistema and returns raizMsg,
        /// which the POST action treats as warning text when not empty. Exceptions from the update
        /// reach that caller's catch.
        /// </summary>
        public string SalvarParametrosAppXML(ConfigAplicacaoXML configAplicacaoXML)
        {
            string raizMsg = string.Empty;

            configuracaoXML.atualizaConfigSistema(configAplicacaoXML);

            return raizMsg;
        }

    }

}
