/*
 * Describes one emergency situation: id, active and default flags, a required title labelled for
 * forms, and an optional description. Only the title is validated.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class SituacaoEmergencia
    {
        public int Id { get; set; }

        public Boolean Ativo { get; set; }

        public Boolean Padrao { get; set; }

        [Required]
        [Display(Name = "Situação de Emergência")]
        public string Titulo { get; set; }

        public string Descricao { get; set; }
    }
}
