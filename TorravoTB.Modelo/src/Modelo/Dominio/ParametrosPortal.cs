/*
 * Holds the portal's configuration as one flat object: addresses and email settings, folha codes
 * and release flags, which buttons and filters show, calamity and emergency texts, and stored
 * filter values. The DataAnnotations attributes only take effect when a caller runs a validator on
 * the object. The constructor sets the title, the open-data link, the payroll message, six of the
 * code fields and the instance name, and every other property starts at its type's default. Four
 * nested objects are created the first time their property is read, so those getters never return
 * null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torravo.TB.DominioAdmTB.Dominio;

namespace Torravo.TB.Modelo.Dominio
{
    public class ParametrosPortal
    {
        [Display(Name = "ID")]
        public int idParametrosPortal { get; set; } 
        /// <summary>
        /// Required on a non-nullable int cannot fail because an int is never null, so 0 passes
        /// validation.
        /// </summary>
        [Required]
        [Display(Name = "Entidade")]
        public int idEntidade { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only strings, and StringLength then caps the
        /// value at 100 characters.
        /// </summary>
        [Required]
        [Display(Name = "Endereço Eletrônico Portal")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string dsEnderecoEletronicoPortal { get; set; }

        /// <summary>
        /// EmailAddress lets null through, so this field may stay unset, but a non-null value must
        /// look like an address.
        /// </summary>
        [Display(Name = "E-mail Destinatário")]
        [EmailAddress(ErrorMessage = "Invalid Email Address")]
        public string dsEmailDestinatario { get; set; }

        /// <summary>
        /// Stored as a string of at most two characters, such as "15"; StringLength does not check
        /// that the characters are digits.
        /// </summary>
        [Display(Name = "Dias Aviso E-mail!")]
        [StringLength(2, ErrorMessage = "Informar no máximo 2 caracteres!")]
        public string nrDiasAvisoEmail { get; set; }

        #region Configuração Informações do Contrato Firmado
        /// <summary>
        /// DefaultValue only describes a default for designers and serializers and does not assign
        /// the property, so these ints start at 0 unless something else sets them.
        /// </summary>
        [Required]
        [DefaultValue(1)]
        [Display(Name = "Item Patrimônial!")]
        public int iItemPatrimonial { get; set; }

        [Required]
        [DefaultValue(1)]
        [Display(Name = "Bens Patrimoniais!")]
        public int iBensPatrimoniais { get; set; }

        [Required]
        [DefaultValue(1)]
        [Display(Name = "Tipo de Veículos!")]
        public int iFrotaTipoVeiculos { get; set; }

        [Required]
        [DefaultValue(1)]
        [Display(Name = "Situação Operacional!")]
        public int iFrotaSituacaoOperacional { get; set; }

        [Required]
        [DefaultValue(1)]
        [Display(Name = "Despesa!")]
        public int iFrotaExibirDespesa { get; set; }

        #endregion

        #region Configuração Pedido de Informação
        [Display(Name = "Tamanho Maximo para Upload.")]
        public int tamanhoArquivoUpload { get; set; }
        [Display(Name = "Pedido de Informação.")]
        public string dsPedidoInformacao { get; set; }
        [Required]
        [Display(Name = "Endereço Eletrônico.")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        [Url(ErrorMessage = "Por favor informe uma URL (Site) válido!")]
        public string dsEnderecoEletronicoPedidoInformacao { get; set; }

        #endregion

        
        [Display(Name = "Link para os dados abertos")]
        [StringLength(250, ErrorMessage = "Máximo de 250 Caracteres!")]
        public string dsDadosAbertosLink { get; set; }
        
        /// <summary>
        /// The DefaultValue here matches what the constructor assigns, so a new instance and the
        /// attribute agree.
        /// </summary>
        [Display(Name = "Título que irá aparecer na guia do Portal")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        [DefaultValue("TransparênciaBR")]
        public string dsTituloGuiaPortal { get; set; }    
        
        /// <summary>
        /// Same pairing as the title: the constructor writes the value that the attribute declares.
        /// </summary>
        [Display(Name = "Intância da aplicação")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        [DefaultValue("pronimtb")]
        public string dsInstancia { get; set; }   
        
        [Display(Name = "Entidade Padrão")]
        [StringLength(50, ErrorMessage = "Máximo de 50 Caracteres!")]
        public string nmEntidadePadrao { get; set; }





        [Display(Name = "Detalhamento do Quadro de Vagas")]
        public bool bQuadroVagasDetalhes { get; set; } 

         [Display(Name = "Detalhamento das Informações Consolidadas")]
        public bool bInformacoesConsolidasDetalhes { get; set; }

        private ConfigAplicacaoXML _configXml;
        /// <summary>
        /// Created on first read. Assigning null makes the next read build a fresh
        /// ConfigAplicacaoXML rather than return null.
        /// </summary>
        public ConfigAplicacaoXML configXml
        {
            get
            {
                if (_configXml == null)
                    _configXml = new ConfigAplicacaoXML();

                return _configXml;
            }
            set { _configXml = value; }
        }

        public string idFolha { get; set; }

        #region Requisito Temporal

        /// <summary>
        /// Each code is a free string of up to 100 characters. StringLength lets null through, and
        /// the class does not check the format.
        /// </summary>
        [Display(Name = "Código desconto por abate-teto")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codDescontoAbateTeto { get; set; }

        [Display(Name = "Código desconto por imposto de renda")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codDescontoImpostoRenda { get; set; }

        [Display(Name = "Código desconto previdenciário")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codDescontoPrevidenciario { get; set; }
        
        [Display(Name = "Código - Proventos")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codOutrosCreditos { get; set; }

        /// <summary>
        /// Has no length limit; the constructor fills it with a fixed notice about deductions that
        /// are not shown.
        /// </summary>
        [Display(Name = "Mensagem informativa, folha de pagamento")]
        public string mensagemFolha { get; set; }
        
        [Display(Name = "Código outros descontos")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codOutrosDescontos { get; set; }

        [Display(Name = "Código vantagens pessoais")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codVantagensPessoais { get; set; }

        [Display(Name = "Código férias")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codFerias { get; set; }

        [Display(Name = "Código gratificação natalina")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codGratificacaoNatalina { get; set; }

        [Display(Name = "Código Indenizações")]
        [StringLength(100, ErrorMessage = "Máximo de 100 Caracteres!")]
        public string codIndenizacoes { get; set; }

        public string dataInclusao { get; set; }

        public string estadoCli { get; set; }

        public bool bLiberaData { get; set; }


        /// <summary>
        /// These DefaultValue markers are not applied at construction, so every release flag in
        /// this region reads false on a new instance until it is set.
        /// </summary>
        [Display(Name = "Liberar folha mensal")]
        [DefaultValue(true)]
        public bool liberaFolhaMensal { get; set; } 

        [Display(Name = "Liberar folha mensal detalhada")]
        [DefaultValue(true)]
        public bool liberaFolhaMensalDetalhada { get; set; }

        [Display(Name = "Liberar folha complementar")]
        [DefaultValue(false)]
        public bool liberaFolhaComplementar { get; set; } 

        [Display(Name = "Liberar folha complementar detalhada")]
        [DefaultValue(true)]
        public bool liberaFolhaComplementarDetalhada { get; set; } 

        [Display(Name = "Liberar folha rescisão")]
        [DefaultValue(false)]
        public bool liberaFolhaRescisao { get; set; }
            
        [Display(Name = "Liberar folha rescisao detalhada")]
        [DefaultValue(true)]
        public bool liberaFolhaRescisaoDetalhada { get; set; } 

        
        [Display(Name = "Liberar folha decimo")]
        [DefaultValue(false)]
        public bool liberaFolha13Salario { get; set; } 

        [Display(Name = "Diárias")]
        [DefaultValue(true)]
        public bool liberaDespesasDiarias { get; set; }


        [Display(Name = "Passagens")]
        [DefaultValue(true)]
        public bool liberaDespesasPassagens { get; set; }

        [Display(Name = "Adiantamento de Viagem")]
        [DefaultValue(true)]
        public bool liberaDespesasAdiantamentoViagens { get; set; }


        [Display(Name = "Liberar folha decimo salario detalhada")]
        [DefaultValue(true)]
        public bool liberaFolha13SalarioDetalhada { get; set; } 

        #endregion

        #region
        /// <summary>
        /// Both flags read false on a new instance despite DefaultValue(true). The class links
        /// neither of them to the other or to anoPublicacao, which is a free string.
        /// </summary>
        [Display(Name = "Não")]
        [DefaultValue(true)]
        public bool naoAnoPublicacao { get; set; }

        [Display(Name = "Sim")]
        [DefaultValue(true)]
        public bool simAnoPublicacao { get; set; }

        [Display(Name = "A partir do ano de ")]
        public string anoPublicacao { get; set; }
        
        #endregion
        /// <summary>
        /// The calamity flag and its three text fields are independent of each other and have no
        /// validation.
        /// </summary>
        public bool simCalamidadePublica { get; set; }

        [Display(Name = "")]
        public string dsCalamidade { get; set; }

        [Display(Name = "")]
        public string dsImagemCalamidade { get; set; }

        [Display(Name = "")]
        public string dsTextoCalamidade { get; set; }
        
        /// <summary>
        /// Each botao flag is a plain bool that starts false, and nothing in the class sets any of
        /// them.
        /// </summary>
        [Display(Name = "Publicações")]
        public bool botaoPublicacoes { get; set; }

        [Display(Name = "Licitações")]
        public bool botaoLicitacoes { get; set; }

        [Display(Name = "Contratos")]
        public bool botaoContratos { get; set; }

        [Display(Name = "Pessoal")]
        public bool botaoPessoal { get; set; }

        [Display(Name = "Despesas")]
        public bool botaoDespesas { get; set; }

        [Display(Name = "Receitas")]
        public bool botaoReceitas { get; set; }

        [Display(Name = "Receita x Despesa")]
        public bool botaoDespesasXReceitas { get; set; }

        [Display(Name = "Patrimonio")]
        public bool botaoPatrimonio { get; set; }

        [Display(Name = "Compras Diretas")]
        public bool botaoComprasDiretas { get; set; }


        [Display(Name = "Licitações")]
        public bool filtroLicitacoes { get; set; }

        [Display(Name = "Contratos")]
        public bool filtroContratos { get; set; }

        [Display(Name = "Movimentação Diária Empenho")]
        public bool filtroMovimetacaoDiaria { get; set; }


        /// <summary>
        /// This flag is separate from simCalamidadePublica, and the class sets neither of them.
        /// </summary>
        [Display(Name = "Habilitar Temas e Links de Calamidade Pública")]
        public bool habilitar_temas_calamidade_publica { get; set; }


        /// <summary>
        /// DefaultValue(false) matches the bool default, so these two filter flags start false
        /// either way.
        /// </summary>
        [Display(Name = "Autorização de Compras e Ordem de Execução de Serviço")]
        [DefaultValue(false)]
        public bool flagInstrumentosContratuaisFiltro { get; set; }

        [Display(Name = "Licitações")]
        [DefaultValue(false)]
        public bool flagLicitacoesFiltro { get; set; }


        #region Cookies Filtro

        /// <summary>
        /// Stored filter selections are strings. The DefaultValue of filtroEntidade is not
        /// assigned, so it starts null like the rest of this region.
        /// </summary>
        [Display(Name = "Filtro Entidade")]
        [DefaultValue("1")]
        public string filtroEntidade { get; set; }

        [Display(Name = "Filtro Entidade Banco")]
        public string filtroEntidadeBanco { get; set; }

        [Display(Name = "Filtro Ano")]
        [DefaultValue(1)]
        public string filtroAno { get; set; }

        [Display(Name = "Filtro Unidade Gestora")]
        public string filtroUnidadeGestora { get; set; }

        [Display(Name = "Filtro Unidade Gestora Código")]
        public string filtroUnidadeGestoraCodigo { get; set; }

        [Display(Name = "Filtro Órgão")]
        public string filtroOrgao { get; set; }

        [Display(Name = "Filtro Órgão Código")]
        public string filtroOrgaoCodigo { get; set; }

        [Display(Name = "Filtro Situação Processo")]
        public string filtroSituacaoProcesso { get; set; }

        
        #endregion

        [Display(Name = "Ordem Anexo")]
        public  bool flagOrdemAnexo { get; set; }



        #region Situação de Emergência

        /// <summary>
        /// The emergency id and year are strings with no format or length checks.
        /// </summary>
        public string  IdSituacaoEmergencia { get; set; }

        [Display(Name = "Ano")]
        public string AnoSituacaoEmergencia { get; set; }
         
        [Display(Name = "Situação de Emergência")]
        public string TituloSituacaoEmergencia { get; set; }

        [Display(Name = "Detalhamento")]
        public string DetalhamentoSituacaoEmergencia { get; set; }



    #endregion


        private ParametrosPortalFolha _paramPortalFolha;
        /// <summary>
        /// The getter builds a ParametrosPortalFolha when the field is null, so readers can use it
        /// without a null check.
        /// </summary>
        public ParametrosPortalFolha paramPortalFolha
        {
            get {

                if (_paramPortalFolha == null)
                    _paramPortalFolha = new ParametrosPortalFolha();
                return _paramPortalFolha; 
            }
           
            set { _paramPortalFolha = value; }
        }

        private Torravo.TB.DominioAdmTB.Dominio.ParametrosFinanceira _parametrosFinanceira;
        /// <summary>
        /// Uses the fully qualified type from the DominioAdmTB namespace and is also created on
        /// first read.
        /// </summary>
        public Torravo.TB.DominioAdmTB.Dominio.ParametrosFinanceira parametrosFinanceira
        {
            get
            {

                if (_parametrosFinanceira == null)
                    _parametrosFinanceira = new Torravo.TB.DominioAdmTB.Dominio.ParametrosFinanceira();
                return _parametrosFinanceira;
            }

            set { _parametrosFinanceira = value; }
        }
        /// <summary>
        /// Runs on every construction before any object initializer, so values given in an
        /// initializer override the ones set here.
        /// </summary>
        public ParametrosPortal()
        {
            string msg = string.Empty;
            // The notice is joined from three literal fragments and stored in mensagemFolha below.
            msg = " A remuneração líquida do servidor pode ser inferior ao acima divulgado. Não estão demonstrados os descontos ";
            msg += " pessoais ou extraordinários que, por sua natureza, não podem ser divulgados, tais como: pensão alimentícia, empréstimos, ";
            msg += " planos de saúde e outros.";
            this.dsTituloGuiaPortal = "TransparênciaBR";
            this.dsDadosAbertosLink = "http://meudominio.com.br:5342/";
            this.mensagemFolha = msg;
            // Six code fields start as "0"; codFerias, codGratificacaoNatalina and codIndenizacoes
            // stay null.
            this.codDescontoAbateTeto = "0";
            this.codDescontoImpostoRenda = "0";
            this.codDescontoPrevidenciario = "0";
            this.codOutrosCreditos = "0";
            this.codOutrosDescontos = "0";
            this.codVantagensPessoais = "0";
            this.dsInstancia ="pronimtb";

        }

        private ParametrosPortalBloqueioLocalizacao _parametrosPortalBloqueioLocalizacao;
        /// <summary>
        /// Created on first read in the same lazy way as the other nested parameter objects, even
        /// though it is declared after the constructor.
        /// </summary>
        public ParametrosPortalBloqueioLocalizacao parametrosPortalBloqueioLocalizacao
         {

             get
             {

                 if (_parametrosPortalBloqueioLocalizacao == null)
                     _parametrosPortalBloqueioLocalizacao = new ParametrosPortalBloqueioLocalizacao();
                 return _parametrosPortalBloqueioLocalizacao;
             }

             set
             {
                 _parametrosPortalBloqueioLocalizacao = value;
             }
         }

    
            


    }
}
