/*
 * Records a license location with the last time it was checked and its expiry date.
 */
using System;

namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class Licenca
    {
        public string Caminho { get; set; }

        public DateTime DataUltimaVerificacao { get; set; }

        public DateTime DataExpiracao { get; set; }
    }
}
