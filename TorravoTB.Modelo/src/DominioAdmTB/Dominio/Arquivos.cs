/*
 * Holds one file record for forms: tema, entidade, vigência year and dates, an optional unidade
 * gestora and the uploaded file's value, with DataAnnotations rules that MVC validation checks on
 * the bound model. Required fields are idTema, dsNomeResumido, idEntidade, AnoVigencia and
 * ArquivoUpload, and each carries a form label.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class Arquivos
    {
        public int idArquivo { get; set; }

        public Boolean RelEspecifico { get; set; }

        public Boolean Sucesso { get; set; }

        public int idArea { get; set; }

        [Required]
        [Display(Name = "Tema")]
        public int idTema { get; set; }

        public string dsTema { get; set; }

        [Required]
        [Display(Name = "Nome Resumido")]
        public string dsNomeResumido { get; set; }

        /// <summary>
        /// Nullable, so a file record need not belong to a unidade gestora; null means none was
        /// given.
        /// </summary>
        public int? idUnidadeGestora { get; set; }

        [Required]
        [Display(Name = "Entidade")]
        public int idEntidade { get; set; }

        [Display(Name = "Relatorio Especifico")]
        public int idRelatorioEspecifico { get; set; }

        [Required]
        [Display(Name = "Ano Vigencia")]
        public int AnoVigencia { get; set; }

        [Display(Name = "Data Inicial")]
        public DateTime? dtVigenciaInicial { get; set; }

        public DateTime? dtVigenciaFinal { get; set; }

        public string dsDescricao { get; set; }
        
        [Required]
        [Display(Name = "Arquivo")]
        public string ArquivoUpload { get; set; }
    }
}
