/*
 * Maps a unidade gestora code and description to its destination database name.
 */
namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class UGSistema
    {
        public int cdUnidadegestora { get; set; }
        public string dsUnidadeGestora { get; set; }
        public string nmDbDestino { get; set; }
    }
}
