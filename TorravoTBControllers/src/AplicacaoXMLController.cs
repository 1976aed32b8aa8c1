/*
 * Builds an editable tree of the portal's menu commands and screens from the XML configuration,
 * shows it in a view, and writes the user's edits back. MenusAplicacaoXML loads the application
 * model, keeps only the enabled commands and turns them into KendoTreeViewStrut nodes through
 * montaEstruturaComandos, MontaTreeView and montaEstruturaTelas, which recurse into each other.
 * Every node id is the item code, '*' and a random number, so code that reads posted nodes strips
 * that suffix to find the model item. Salvar deserializes the posted tree, applies it to a freshly
 * loaded model with atualizaDadosXML, saves the model and favourites, resets a DW flag and checks
 * the staff screen titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Torravo.TB.Modelo.Dominio;
using System.Web.Script.Serialization;
using System.Web.Routing;
using Newtonsoft.Json;
using Torravo.TB.Negocio.Repositorio;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;

namespace Torravo.TB.Controllers
{
    [Authorize]
    public class AplicacaoXMLController : Controller
    {
        /// <summary>
        /// Configuration service for the menu XML. It is created once per controller instance and
        /// shared by every method below for lookups, loading and saving.
        /// </summary>
        private readonly Torravo.TB.AplicacaoAdmTB.ConfiguracaoXML appConfiguracaoXML;
        /// <summary>
        /// Joins an item code to its random suffix in node ids. For "Comando_X*1234", both
        /// Split(SEPARADOR_ID)[0] and the text before the last '*' give "Comando_X". The two forms
        /// agree only while codes contain no '*'.
        /// </summary>
        private const char SEPARADOR_ID = '*';
        public AplicacaoXMLController()
        {
            // The path comes from AppTools.buscaCaminhoMenuXML, which points to a folder beside
            // the application root.
            appConfiguracaoXML = Torravo.TB.AplicacaoAdmTB.ConfiguracaoXMLConstructor.ConfiguracaoXMLADO(AppTools.buscaCaminhoMenuXML());
        }

        /// <summary>
        /// Turns a list of commands into tree nodes, one level per call. MontaTreeView calls back
        /// here for subcommands, so the two recurse until a command has none. filtroSubcomandoComp
        /// is handed on to MontaTreeView for this level only.
        /// </summary>
        private List<KendoTreeViewStrut> montaEstruturaComandos(IEnumerable<Comando> comandos, List<string> cmdAR, IEnumerable<KeyValuePair<string, string>> filtroSubcomandoComp = null, int nivel = 0)
        {
            // nivel only counts depth and is passed to MontaTreeView, which passes it back on the
            // next call.
            nivel = nivel + 1;
            Random rnd = new Random();
            List<KendoTreeViewStrut> estru = new List<KendoTreeViewStrut>();
            bool estadoEsp = false;

            // This query runs on every call, including each recursive call for subcommands.
            string[] siglas = new ParametrosPortalRepositorioADO().BuscarTodasSiglasEstado();

            // estadoEsp becomes true when any registered state acronym matches an entry of
            // Constantes.ESTADOS_LIBERADOS_DADOS_ABERTOS. With a null array it stays false.
            if (siglas != null)
            {
                foreach (string sigla in siglas)
                {
                    foreach (string estado in Constantes.ESTADOS_LIBERADOS_DADOS_ABERTOS)
                    {
                        if (sigla.Equals(estado))
                        {
                            estadoEsp = true;
                        }

                    }
                }
            }

            foreach (var com in comandos)
            {
                // Commands for which VerificaConfiguracao returns true are left out of the tree
                // entirely.
                if (!appConfiguracaoXML.VerificaConfiguracao(com.Codigo))
                {
                    // Comando_DadosAbertos is added only when estadoEsp is true; every other
                    // command passes straight through. The single & evaluates both sides, which
                    // makes no difference to the result here.
                    if (com.Codigo == "Comando_DadosAbertos" & estadoEsp == true)
                    {
                        estru.Add(MontaTreeView(com, rnd, cmdAR, filtroSubcomandoComp, nivel));
                    }
                    else if (com.Codigo != "Comando_DadosAbertos")
                        estru.Add(MontaTreeView(com, rnd, cmdAR, filtroSubcomandoComp, nivel));
                }
            }

            return estru;
        }

        /// <summary>
        /// Metodo responsavel por montar a estrutura do menu comandos.
        /// </summary>
        public KendoTreeViewStrut MontaTreeView(Comando com, Random rnd, List<string> cmdAR, IEnumerable<KeyValuePair<string, string>> filtroSubcomandoComp = null, int nivel = 0)
        {
            KendoTreeViewStrut strut = new KendoTreeViewStrut();
            // A number from 1 to 9998 follows the separator, for example "Comando_X*4711". rnd
            // comes from the caller, so sibling nodes draw from one sequence.
            strut.id = com.Codigo + SEPARADOR_ID + rnd.Next(1, 9999).ToString();
            // A description of "1" (after trimming) means the title is shown instead; otherwise
            // the trimmed description becomes the label.
            strut.text = com.Descricao.Trim().Equals("1") ? com.Titulo : com.Descricao.Trim();
            strut.expanded = false;
            strut.campoEditavel = appConfiguracaoXML.VerificaComandoTelaEditavel(com.Codigo);
            strut.atualizado = false;
            // The check state is the string "true" or an empty string. atualizaDadosXML reads it
            // back by comparing with "true", ignoring case.
            strut.@checked = com.Exibir ? "true" : "";
            strut.editCampoAdic = false;
            strut.spriteCssClass = KendoTreeViewStrut.CSS_CLASS_COMANDO;
            strut.permitAcessoRapido = false;
            // A node is marked as a favourite when its exact code appears in cmdAR.
            strut.fazParteAcessoRapido = cmdAR.Contains(com.Codigo);
            strut.linkGenerico = com.LinkGenerico;

            // Collects the subcommand codes allowed at the next level: first the non-empty values
            // paired with this command's code in filtroSubcomandoComp, then the codes of the
            // command's own subcommands.
            List<string> filtroSubcomando = new List<string>();
            if (filtroSubcomandoComp != null)
            {
                foreach (var kp in filtroSubcomandoComp)
                {
                    if (kp.Key.Equals(com.Codigo) && !string.IsNullOrEmpty(kp.Value))
                    {
                        filtroSubcomando.Add(kp.Value);
                    }
                }

                foreach (Comando com2 in com.SubComandos)
                {
                    filtroSubcomando.Add(com2.Codigo);
                }
            }

            if (com.SubComandos.Count > 0)
            {
                // When the filter has entries, only matching subcommands are kept; when it is
                // empty, all of them are used. The recursive call passes null, so deeper levels
                // never filter.
                IEnumerable<Comando> fSubc = filtroSubcomando != null && filtroSubcomando.Count() > 0 ? com.SubComandos.Where(item => filtroSubcomando.Contains(item.Codigo)) : com.SubComandos;
                strut.items = montaEstruturaComandos(fSubc, cmdAR, null, nivel);
            }

            // A command with a screen gets one extra child node for it, placed after its
            // subcommand nodes.
            if (com.Tela != null && !string.IsNullOrEmpty(com.Tela.Codigo))
            {
                KendoTreeViewStrut strutTela = new KendoTreeViewStrut();
                strutTela.id = com.Tela.Codigo + SEPARADOR_ID + rnd.Next(1, 9999).ToString();
                strutTela.text = com.Tela.Titulo;
                strutTela.expanded = false;
                // Screen nodes fill in editCampoAdic and maximoRepet from the screen's own
                // settings.
                strutTela.editCampoAdic = appConfiguracaoXML.VerificaPossuiConfigAdicional(com.Tela.Codigo);
                strutTela.maximoRepet = com.Tela.Repeticoes;
                strutTela.linkGenerico = com.Tela.LinkGenerico;
                strutTela.atualizado = false;
                strutTela.spriteCssClass = KendoTreeViewStrut.CSS_CLASS_TELA;
                strutTela.fazParteAcessoRapido = cmdAR.Contains(com.Tela.Codigo);
                strutTela.campoEditavel = appConfiguracaoXML.VerificaComandoTelaEditavel(com.Tela.Codigo);
                strutTela.@checked = com.Tela.Exibir ? "true" : "";

                if (com.Tela.SubTelas.Count > 0)
                {
                    strutTela.items = montaEstruturaTelas(com.Tela.SubTelas, cmdAR);
                }

                // Only this top screen of a command allows quick access; nested screens built by
                // montaEstruturaTelas set it to false.
                strutTela.permitAcessoRapido = true;
                strut.items.Add(strutTela);
            }
            return strut;
        }

        /// <summary>
        /// Converts screens and their nested SubTelas into nodes, calling itself once for each
        /// level. niveltela counts depth and is only passed on.
        /// </summary>
        private List<KendoTreeViewStrut> montaEstruturaTelas(List<Tela> telas, List<string> cmdAR, int niveltela = 0)
        {
            niveltela++;
            // A new Random for each call supplies the id suffixes for this level.
            Random rnd = new Random();
            List<KendoTreeViewStrut> estru = new List<KendoTreeViewStrut>();

            foreach (var t in telas)
            {
                KendoTreeViewStrut strut = new KendoTreeViewStrut();
                strut.id = t.Codigo + SEPARADOR_ID + rnd.Next(1, 9999).ToString();
                strut.text = t.Titulo;
                strut.expanded = false;
                strut.atualizado = false;
                strut.editCampoAdic = appConfiguracaoXML.VerificaPossuiConfigAdicional(t.Codigo);
                strut.spriteCssClass = KendoTreeViewStrut.CSS_CLASS_TELA;
                strut.@checked = t.Exibir ? "true" : "";
                strut.campoEditavel = appConfiguracaoXML.VerificaComandoTelaEditavel(t.Codigo);
                strut.maximoRepet = t.Repeticoes;
                strut.linkGenerico = t.LinkGenerico;
                strut.fazParteAcessoRapido = cmdAR.Contains(t.Codigo);
                strut.permitAcessoRapido = false;
                if (t.SubTelas.Count > 0)
                {
                    strut.items = montaEstruturaTelas(t.SubTelas, cmdAR, niveltela);
                }
                estru.Add(strut);
            }

            return estru;
        }

        /// <summary>
        /// Builds a root node named after the application and fills it with the enabled commands.
        /// It then appends a synthetic node for the personnel database download switch.
        /// </summary>
        public ActionResult MenusAplicacaoXML()
        {
            var appAplicacao = appConfiguracaoXML.loadAplicacaoXML();

            KendoTreeViewStrut kendoTreeViewStruts = new KendoTreeViewStrut()
            {
                id = "aplicacao",
                expanded = true,
                campoEditavel = false,
                text = appAplicacao.Nome
            };
            // The keys of ListarComandosHabilitados decide which top-level commands appear. The
            // same pairs are passed as filtroSubcomandoComp, so MontaTreeView can pick extra
            // values keyed by command code.
            HashSet<string> comandos = new HashSet<string>();
            var comandosHabilitados = appConfiguracaoXML.ListarComandosHabilitados();
            foreach (var i in comandosHabilitados)
            {
                comandos.Add(i.Key);
            }
            // Codes of favourite commands and screens, used to set fazParteAcessoRapido on each
            // node.
            var cmdAR = appConfiguracaoXML.ListarFavoritos().ComandosFavoritos;
            kendoTreeViewStruts.items = montaEstruturaComandos(appAplicacao.Comandos.Where(item => comandos.Contains(item.Codigo)), cmdAR, comandosHabilitados, 0);

            //Cria subnivel do menu para tratar a exibição dos subcomandos sem o pai
            var subComPesGestao = appAplicacao.Comandos.Where(i => i.Codigo.Equals("Comando_GestaoPessoas")).FirstOrDefault().SubComandos.Where(i => appConfiguracaoXML.VerificaConfiguracao(i.Codigo)).ToList();

            // From the Comando_GestaoPessoas subcommands that VerificaConfiguracao flags, this
            // takes the first whose code is not Comando_ServidoresEfetivos. Its
            // SubComando_GestaoPessoasPermiteDownloadBD child then sets the check state.
            var subComSrvEfetivo = subComPesGestao.Where(i => !i.Codigo.Equals("Comando_ServidoresEfetivos")).FirstOrDefault();
            // The switch defaults to checked when no such subcommand exists.
            var exibeAtivaDWSrvEfetivo = "true";

            if(subComSrvEfetivo != null)
            {
                exibeAtivaDWSrvEfetivo = subComSrvEfetivo.SubComandos.Where(i => i.Codigo.Contains("SubComando_GestaoPessoasPermiteDownloadBD")).FirstOrDefault().Exibir ? "true" : "";
            }

            // Top-level node ids are matched by the code before the separator. The added node's id
            // has no '*', and atualizaDadosXML compares ids like that with subcommand codes as a
            // whole.
            if (kendoTreeViewStruts.items.Where(i => i.id.Split(SEPARADOR_ID)[0].Equals("Comando_GestaoPessoas")).Count() > 0)
            {
                kendoTreeViewStruts.items.Where(i => i.id.Split(SEPARADOR_ID)[0].Equals("Comando_GestaoPessoas")).FirstOrDefault().items.Add(new KendoTreeViewStrut()
                {
                    id = "SubComando_GestaoPessoasPermiteDownloadBD",
                    text = "Permitir Download de banco de dados?",
                    campoEditavel = false,
                    spriteCssClass = KendoTreeViewStrut.CSS_CLASS_COMANDO,
                    atualizado = false,
                    permitAcessoRapido = false,
                    editCampoAdic = false,
                    @checked = exibeAtivaDWSrvEfetivo
                });
            }

            return View(kendoTreeViewStruts);
        }

        /// <summary>
        /// Applies posted tree nodes to the application model and returns the updated model. It
        /// calls itself for each node's children, so the whole posted tree is walked depth first,
        /// parent before children.
        /// </summary>
        private AplicacaoXML atualizaDadosXML(AplicacaoXML aplicacao, List<KendoTreeViewStrut> estrut)
        {
            foreach (KendoTreeViewStrut kend in estrut)
            {
                // Only nodes the client marked as changed overwrite fields, and the code to update
                // is the id before the first separator. Command nodes update Descricao, Exibir and
                // LinkGenerico; any other sprite class is treated as a screen and updates Titulo,
                // Exibir and Repeticoes.
                if (kend.atualizado)
                {
                    if (kend.spriteCssClass.Equals(KendoTreeViewStrut.CSS_CLASS_COMANDO))
                    {
                        //tipo comando
                        aplicacao = appConfiguracaoXML.AtualizaCampoComando(aplicacao, "Descricao", kend.id.Split(SEPARADOR_ID)[0], kend.text);
                        aplicacao = appConfiguracaoXML.AtualizaCampoComando(aplicacao, "Exibir", kend.id.Split(SEPARADOR_ID)[0], kend.@checked.ToLower().Equals("true"));
                        aplicacao = appConfiguracaoXML.AtualizaCampoComando(aplicacao, "LinkGenerico", kend.id.Split(SEPARADOR_ID)[0], kend.linkGenerico);
                    }
                    else
                    {
                        aplicacao = appConfiguracaoXML.AtualizaCampoTela(aplicacao, "Titulo", kend.id.Split(SEPARADOR_ID)[0], kend.text);
                        aplicacao = appConfiguracaoXML.AtualizaCampoTela(aplicacao, "Exibir", kend.id.Split(SEPARADOR_ID)[0], kend.@checked.ToLower().Equals("true"));
                        aplicacao = appConfiguracaoXML.AtualizaCampoTela(aplicacao, "Repeticoes", kend.id.Split(SEPARADOR_ID)[0], kend.maximoRepet);
                    }
                }

                // New generic commands added on the client carry inserido and the generic command
                // sprite; infPai holds the parent's node id.
                if (kend.inserido)
                {
                    if (kend.spriteCssClass.Equals(KendoTreeViewStrut.CSS_CLASS_COMANDO_GENERIC))
                    {
                        //comando externo
                        var codPai = kend.infPai.Substring(0, kend.infPai.LastIndexOf(SEPARADOR_ID));
                        // i tracks the position in aplicacao.Comandos so the new subcommand can be
                        // added through the list index. Every top-level command whose code
                        // contains the parent code receives its own new Comando.
                        int i = 0;
                        foreach (Comando ap in aplicacao.Comandos)
                        {
                            if (ap.Codigo.Contains(codPai))
                            {
                                // A link that still holds the placeholder text "Informe o link"
                                // means nothing is added.
                                if (kend.linkGenerico != "Informe o link")
                                {
                                    Comando comando = new Comando();
                                    var cod = kend.id.Substring(0, kend.id.LastIndexOf(SEPARADOR_ID));
                                    comando.Codigo = cod;
                                    comando.Conteudo = kend.text;
                                    comando.LinkGenerico = kend.linkGenerico;
                                    comando.Descricao = kend.text;
                                    comando.Exibir = true;
                                    comando.Titulo = kend.text;

                                    aplicacao.Comandos[i].SubComandos.Add(comando);
                                }
                            }
                            i++;
                        }
                        // Clearing inserido on the posted node means a second pass over the same
                        // array, as Salvar makes, treats it as an ordinary node and does not add
                        // it again.
                        kend.inserido = false;
                        i = 0;
                    }
                }
                else
                {
                    // For nodes not being inserted, this removes generic subcommands that the
                    // client deleted. A top-level command whose code contains this node's code is
                    // compared with the node's children, but only when their counts differ. j
                    // mirrors the position in aplicacao.Comandos.
                    int j = 0;
                    foreach (var ap in aplicacao.Comandos)
                    {
                        // Ids without a separator, like the synthetic download node, are skipped
                        // here.
                        if (kend.id.LastIndexOf(SEPARADOR_ID) != -1)
                        {
                            if (ap.Codigo.Contains(kend.id.Substring(0, kend.id.LastIndexOf(SEPARADOR_ID))))
                            {
                                if (ap.SubComandos.Count != kend.items.Count)
                                {
                                    int i = 0;
                                    foreach (var cmdaplicacao in ap.SubComandos)
                                    {
                                        // achou2 becomes "S" when some child node matches this
                                        // subcommand. A child with a separator matches when the
                                        // code before it contains the subcommand code; a child
                                        // without one matches only on the whole id.
                                        var achou2 = "N";
                                        foreach (var cmdtreeview in kend.items)
                                        {
                                            if (cmdtreeview.id.LastIndexOf(SEPARADOR_ID) != -1)
                                            {
                                                if (cmdtreeview.id.Substring(0, cmdtreeview.id.LastIndexOf(SEPARADOR_ID)).Contains(cmdaplicacao.Codigo))
                                                {
                                                    achou2 = "S";
                                                }
                                            }
                                            else
                                            {
                                                if (cmdtreeview.id.Equals(cmdaplicacao.Codigo))
                                                {
                                                    achou2 = "S";
                                                }
                                            }
                                        }
                                        if (achou2 == "N")
                                        {
                                            // Only subcommands with a LinkGenerico are removed, so
                                            // built-in ones missing from the tree stay in the
                                            // model.
                                            if (cmdaplicacao.LinkGenerico != null)
                                            {
                                                aplicacao.Comandos[j].SubComandos.RemoveAt(i);
                                                achou2 = "S";
                                                // Removing from the list being enumerated would make
                                                // the next iteration throw
                                                // InvalidOperationException. The loop therefore
                                                // stops after one removal per command per pass, and
                                                // a second pass can remove one more.
                                                break;
                                            }
                                        }

                                        i++;
                                    }
                                }
                            }
                        }
                        j++;
                    }
                }

                // Children are handled after their parent, so the parent's removal check runs
                // before its inserted children are added.
                if (kend.items != null && kend.items.Count > 0)
                {
                    aplicacao = atualizaDadosXML(aplicacao, kend.items);
                }
            }
            return aplicacao;
        }
        /// <summary>
        /// Resets the menu configuration to its defaults and reloads the editing page.
        /// </summary>
        [HttpPost]
        public ActionResult RestaurarValoresPadroes()
        {
            appConfiguracaoXML.RestauraConfiguracoes();
            return RedirectToAction("MenusAplicacaoXML", "AplicacaoXML");
        }

        /// <summary>
        /// Resets the menu parameters and rebuilds the XML through ConfiguracaoesXmlADO. The user
        /// is then told to press SALVAR for the change to take effect.
        /// </summary>
        [HttpPost]
        public ActionResult RestaurarValoresParametrosMenu()
        {
            appConfiguracaoXML.RestauraConfiguracoesParametrosMenu();
            ConfiguracaoesXmlADO configuracaoesXmlADO = new ConfiguracaoesXmlADO();
            configuracaoesXmlADO.UpdateRecriaXML();

            return RedirectToAction("MenusAplicacaoXML", "AplicacaoXML")
                .ComMensagem("XML atualizado com sucesso, click no botão SALVAR, para efetivar a atualização!", TipoMensagem.AVISO_SUCESSO);
        }

        /// <summary>
        /// Receives the tree as JSON in jsonRep and the selected favourites as ';'-separated node
        /// ids in camposSelecionados. Without jsonRep nothing is saved and a null message is passed
        /// on.
        /// </summary>
        [HttpPost]
        public ActionResult Salvar(KendoTreeViewStrut aplicacao)
        {
            string mensagem = string.Empty;
            var field_null = string.Empty;
            string message_null = string.Empty;
            TipoMensagem tipo = TipoMensagem.AVISO_SUCESSO;

            if (aplicacao.jsonRep != null)
            {
                try
                {
                    var script = new JavaScriptSerializer();
                    // Deserialize direto: o ConvertToType do Mono não converte objetos (Convert.ChangeType).
                    var kendTreeViewStrut = script.Deserialize<KendoTreeViewStrut[]>(aplicacao.jsonRep);
                    // Edits are applied to a freshly loaded model, not to one kept from the
                    // earlier page load.
                    var appAplicacao = appConfiguracaoXML.loadAplicacaoXML();
                    // The posted array holds the root node, whose children are the command nodes.
                    // The second call finds inserted nodes already cleared and repeats the update
                    // and removal checks on the changed model.
                    appAplicacao = atualizaDadosXML(appAplicacao, kendTreeViewStrut[0].items);
                    appAplicacao = atualizaDadosXML(appAplicacao, kendTreeViewStrut[0].items);

                    HashSet<string> hsMontaComandos = new HashSet<string>();
                    // For example, "Comando_A*12;Tela_B*7;Comando_A*90" yields {Comando_A,
                    // Tela_B}, because duplicates collapse in the set.
                    if (!string.IsNullOrEmpty(aplicacao.camposSelecionados))
                    {
                        foreach (var id in aplicacao.camposSelecionados.Split(';'))
                        {
                            hsMontaComandos.Add(id.Split(SEPARADOR_ID)[0]);
                        }
                    }

                    // The XML and favourites are written before the DW flag update and the
                    // validation below. An exception in those later steps therefore reaches the
                    // catch after the data is already stored.
                    appConfiguracaoXML.Salvar(appAplicacao);
                    appConfiguracaoXML.SalvarFavoritos(hsMontaComandos);
                    
                    //coloca valor 0 no parametro de DW para obrigatoriedade da rotina de atualizar DW
                    var strSql = string.Empty;
                    strSql += "UPDATE [MASTER_DW].[dbo].[Parametros] SET ckAtualiza = '0' ";
                    using (var contexto = new Negocio.Conexao.Contexto()) contexto.Executa(strSql);

                    // validacao de campos nulos obrigatorios do servidor efetivo
                    var comandoServidoresEfetivos = appAplicacao.Comandos.Where(i => i.Codigo.Equals("Comando_GestaoPessoas")).FirstOrDefault().SubComandos.Where(com => com.Codigo.Equals("Comando_ServidoresEfetivos")).FirstOrDefault();
                    // Each screen under Comando_ServidoresEfetivos is followed down a chain of
                    // first SubTelas, one level per staff or act type. A level is reported when
                    // its code contains the expected marker and its title is empty, or when its
                    // title is "0" whatever the code. The [0] indexing expects every level to have
                    // at least one sub-screen.
                    foreach (var appItem in comandoServidoresEfetivos.Tela.SubTelas)
                    {
                        if ((appItem.Codigo.IndexOf("_ServidoresEfetivos") != -1 && appItem.Titulo == "") || appItem.Titulo == "0")
                        {
                            field_null += "Servidores Efetivos, ";
                        }

                        var appItemScomissionados = appItem.SubTelas;
                        if ((appItemScomissionados[0].Codigo.IndexOf("_ServidoresComissionados") != -1 && appItemScomissionados[0].Titulo == "") || appItemScomissionados[0].Titulo == "0")
                        {
                            field_null += "Servidores Comissionados, ";
                        }

                        var appItemSestagiarios = appItemScomissionados[0].SubTelas;
                        if ((appItemSestagiarios[0].Codigo.IndexOf("_ServidoresEstagiarios") != -1 && appItemSestagiarios[0].Titulo == "") || appItemSestagiarios[0].Titulo == "0")
                        {
                            field_null += "Servidores Estagiários, ";
                        }

                        var appItemStemporarios = appItemSestagiarios[0].SubTelas;
                        if ((appItemStemporarios[0].Codigo.IndexOf("_ServidoresTemporarios") != -1 && appItemStemporarios[0].Titulo == "") || appItemStemporarios[0].Titulo == "0")
                        {
                            field_null += "Servidores Temporários, ";
                        }

                        var appItemStipoadmicao = appItemStemporarios[0].SubTelas;
                        if ((appItemStipoadmicao[0].Codigo.IndexOf("_TipoAtoAdimissao") != -1 && appItemStipoadmicao[0].Titulo == "") || appItemStipoadmicao[0].Titulo == "0")
                        {
                            field_null += "Tipo Ato Admissão, ";
                        }

                        var appItemStipoNomeacao = appItemStipoadmicao[0].SubTelas;
                        if ((appItemStipoNomeacao[0].Codigo.IndexOf("_TipoAtoNomeacao") != -1 && appItemStipoNomeacao[0].Titulo == "") || appItemStipoNomeacao[0].Titulo == "0")
                        {
                            field_null += "Tipo Ato Nomeação, ";
                        }

                        var appItemStipoExoneracao = appItemStipoNomeacao[0].SubTelas;
                        if ((appItemStipoExoneracao[0].Codigo.IndexOf("_TipoAtoExoneracao") != -1 && appItemStipoExoneracao[0].Titulo == "") || appItemStipoExoneracao[0].Titulo == "0")
                        {
                            field_null += "Tipo Ato Exoneração, ";
                        }

                        var appItemStipoDatalhamento = appItemStipoExoneracao[0].SubTelas;
                        if ((appItemStipoDatalhamento[0].Codigo.IndexOf("_TipoAtoDetalhamentoCargo") != -1 && appItemStipoDatalhamento[0].Titulo == "") || appItemStipoDatalhamento[0].Titulo == "0")
                        {
                            field_null += "Tipo Ato Detalhamento Cargo, ";
                        }

                        var appItemStipoCessao = appItemStipoDatalhamento[0].SubTelas;
                        if ((appItemStipoCessao[0].Codigo.IndexOf("_TipoAtoCessao") != -1 && appItemStipoCessao[0].Titulo == "") || appItemStipoCessao[0].Titulo == "0")
                        {
                            field_null += "Tipo Ato Cessão, ";
                        }
                    }

                    // Any reported field turns the result into a warning listing those fields,
                    // while the save itself still counts as done.
                    if (!string.IsNullOrEmpty(field_null))
                    {
                        message_null = "Atenção, para serem consultados os Tipos de Vinculo da Empresa e os Tipos de Atos Legais, os seguintes campos devem conter valores diferente de ZERO : ";
                        message_null += field_null;
                        message_null += "se não existirem valores para serem informados, então os campos devem permanecer com valor igual a ZERO ";
                        tipo = TipoMensagem.AVISO_ALERTA;
                    }

                    mensagem = string.IsNullOrEmpty(message_null) ? "Registro salvo com sucesso!" : "Registro salvo com sucesso! " + message_null;
                }
                catch (Exception)
                {
                    // Any exception in the block, from deserialization to validation, produces
                    // this message.
                    mensagem = "Erro ao salvar o registro!";
                    tipo = TipoMensagem.AVISO_ERRO;
                }
            }
            else
            {
                mensagem = null;
            }
            // The message is left in TempData as well as being attached through ComMensagem.
            TempData["mensagem"] = mensagem;
            return RedirectToAction("MenusAplicacaoXML", "AplicacaoXML").ComMensagem(mensagem, tipo);
        }
    }
}
