/*
 * Holds the default entidade name and flag together with three filter values for database,
 * entidade and year. Both name fields are limited to 50 characters by StringLength, which lets
 * null pass and rejects longer text with the given message; the year filter is kept as a string.
 */
using System.ComponentModel.DataAnnotations;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class EntidadePadrao
    {
        [Display(Name = "NM_PROPRIETARIO")]
        [StringLength(50, ErrorMessage = "Máximo de 50 Caracteres!")]
        public string nmEntidadePadrao { get; set; }

        [Display(Name = "ENTIDADE_PADRAO")]
        public int flEntidadePadrao { get; set; }

        [Display(Name = "NM_DBDESTINO")]
        public string filtroEntidadeBanco { get; set; }

        [Display(Name = "NM_PROPRIETARIO")]
        [StringLength(50, ErrorMessage = "Máximo de 50 Caracteres!")]
        public string filtroEntidade { get; set; }

        [Display(Name = "EXERCICIO_ANO")]
        public string filtroAnoEntidade { get; set; }

    }
}
