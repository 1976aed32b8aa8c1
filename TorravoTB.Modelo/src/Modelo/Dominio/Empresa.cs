/*
 * Carries a single company name, labelled Empresa for forms.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Torravo.TB.Modelo.Dominio
{
    public class Empresa
    {
        [Display(Name = "Empresa")]
        public string dsEmpresa { get; set; }
    }
}
