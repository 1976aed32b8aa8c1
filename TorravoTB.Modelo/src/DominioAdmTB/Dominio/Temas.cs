/*
 * Describes a tema within an área: a required name, description, active and calamidade pública
 * flags, an optional external link and a default marker. The default marker is a string while the
 * other two flags are bool, so code testing it compares text.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Torravo.TB.DominioAdmTB.Dominio;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class Temas
    {
        public int idTemaHidden { get; set; }

        public int idAreaTema { get; set; }

        [Required]
        [Display(Name = "Nome Entidade")]
        public string dsNomeTema { get; set; }

        public string dsDescricaoTema { get; set; }

        public bool inTemaAtivo { get; set; }

        public string inTemaPadrao { get; set; }

        public bool inTemaCalamidadePublica { get; set; }

        public string linkExterno { get; set; }
    }
}
