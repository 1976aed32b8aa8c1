/*
 * Holds the discount verba codes for the monthly and thirteenth-salary payrolls of one database,
 * with the descriptions of the discount and net verbas, a title and a download flag. The two codes
 * and two descriptions are required, and both descriptions are limited to 500 characters by
 * StringLength.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;


namespace Torravo.TB.Modelo.Dominio
{
    public class VerbasDesconto
    {
        public string NomeBanco { get; set; }

        public string DescricaoBanco { get; set; }

        public string DescricaoBancoOrigem { get; set; }

        [Required]
        [Display(Name = "Codigo da Verba de Descontos da Folha Mensal")]
        public string codFolhaMensal { get; set; }

        [Required]
        [Display(Name = "Codigo da Verba de Descontos do Décimo Terceiro")]
        public string codFolha13 { get; set; }


        [Required]
        [Display(Name = "Decrição da Verba de Descontos")]
        [StringLength(500, ErrorMessage = "O campo Nome permite no máximo 255 caracteres!")]
        public string descVerbaDesconto { get; set; }


        [Required]
        [Display(Name = "Decrição da Verba Liquido")]
        [StringLength(500, ErrorMessage = "O campo Nome permite no máximo 255 caracteres!")]
        public string descVerbaLiquido { get; set; }

        public string Titulo { get; set; }

        /// <summary>
        /// A public field rather than a property, so MVC model binding, which binds properties,
        /// leaves it false.
        /// </summary>
        public bool permiteDownload;
    }
}
