/*
 * Login record with id, user name and password; Required on the int IdUsuario can never fail.
 */
using System.ComponentModel.DataAnnotations;

namespace Torravo.TB.Modelo.Dominio
{
    public class Usuario
    {
        [Required]
        [Display(Name = "ID")]
        public int IdUsuario { get; set; }
        [Required]
        [Display(Name = "Usuário")]
        public string usuario { get; set; }
        [Required]
        [Display(Name = "Senha")]
        public string senha { get; set; }
    }
}
