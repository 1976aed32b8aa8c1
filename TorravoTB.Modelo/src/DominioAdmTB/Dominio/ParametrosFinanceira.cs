/*
 * Holds one Boolean per financial column (liquidação, vencimento and pagamento dates, empenho,
 * supplier, CPF/CNPJ, history, fiscal document, value, contract, situation, process numbers and
 * justification) telling whether the portal shows it. All seventeen flags carry the same display
 * label and the same required message, so neither a label nor a validation error names the column
 * it belongs to.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    /// <summary>
    /// A new instance starts with every flag false, since that is the Boolean default and nothing
    /// here sets another value.
    /// </summary>
    public class ParametrosFinanceira
    {
        /// <summary>
        /// RequiredAttribute only rejects null, and a non-nullable Boolean always holds a value
        /// once bound, so this message can only surface when the form posts no usable value for the
        /// flag; the same holds for every flag below.
        /// </summary>
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleDataLiquidacao{ get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleDataVencimento { get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleDataPagamento{ get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleNumeroEmpenho{ get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleRazaoSocial{ get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleCPFCNPJ{ get; set; }
        
        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleHistoricoEmpenho{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleDocumentoFiscal{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleValor{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleContrato{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleSituacao{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleProcessoCompra{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleProcessoAdministrativo{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleProcessoLicitatorio{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleProcessoPagamento{ get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleNrProcessoJustificativaFormatado { get; set; }

        [Display(Name="Visível no Portal")]
        [Required(ErrorMessage="Informe se ficará visivel no Portal!")]
        public Boolean isVisibleDsJustificativa { get; set; }
    }
}
