/*
 * Question-and-answer entry with display order, a default marker and portal visibility, checked by
 * DataAnnotations, with PerguntaID as the key.
 */
using System.ComponentModel.DataAnnotations;

namespace Torravo.TB.Modelo.Dominio
{
   public class Perguntas
    {
       [Key]
       public int PerguntaID { get; set; }
       [Required]
       [Display(Name = "Pergunta")]
       [StringLength(500, ErrorMessage = "O campo Nome permite no máximo 500 caracteres!")]
       public string descricaoPergunta { get; set; }
       /// <summary>
       /// Answers longer than 3000 characters fail validation; the error text is a fixed literal
       /// and is not built from that limit.
       /// </summary>
       [Required]
       [Display(Name = "Resposta")]
       [StringLength(3000, ErrorMessage = "O campo Nome permite no máximo 2000 caracteres!")]
       public string descricaoResposta { get; set; }
       public int inOrdemExibicao { get; set; }
       public string inPerguntaPadrao { get; set; }
       /// <summary>
       /// Required on a bool cannot fail, so false is accepted as an answer.
       /// </summary>
       [Display(Name = "Visível no Portal")]
       [Required(ErrorMessage ="Informe se esta pergunta ficará visivel no Portal!")]
       public bool inVisivelPortal { get; set; }


    }
}
