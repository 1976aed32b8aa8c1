/*
 * Carries only the situação filter chosen when listing processos licitatórios, as free text.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class ProcessoLicitatorio
    {
        public string filtroSituacaoProcesso { get; set; }
    }
}
