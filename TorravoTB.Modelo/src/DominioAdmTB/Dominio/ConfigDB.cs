/*
 * Pairs a description with a source and a destination database name, labelled for forms as owner,
 * base origem and base destino; no validation rule applies to them.
 */
using System.ComponentModel.DataAnnotations;
namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class ConfigDB
    {
        [Display(Name = "Proprietário")]
        public string descricaoDB { get; set; }

        [Display(Name = "Base Origem")]
        public string origemDB { get; set; }

        [Display(Name = "Base Destino")]
        public string destinoDB { get; set; }

    }
}
