/*
 * Ties a yearly detail text to an emergency situation through IdSituacaoEmergencia and carries
 * that situation's title alongside; the year is held as a string and no field is validated.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class SituacaoEmergenciaDetalhamento
    {
        public int Id { get; set; }

        public string Ano { get; set; }

        public Boolean Ativo { get; set; }

        public int IdSituacaoEmergencia { get; set; }

        public string TituloSituacaoEmergencia { get; set; }

        public string DetalhamentoSituacaoEmergencia { get; set; }
    }
}
