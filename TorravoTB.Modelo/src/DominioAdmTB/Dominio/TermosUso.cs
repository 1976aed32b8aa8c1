/*
 * Records one user's acceptance of the terms of use: acceptance and expiry dates as strings, the
 * acceptance as an int and the terms version accepted.
 */
namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class TermosUso
    {
        public int UsuarioID { get; set; }

        public string DataAceiteTermosUso { get; set; }

        public string DataValidadeTermosUso { get; set; }

        public int AceiteTermoUso { get; set; }

        public int VersaoTermosUso { get; set; }
    }
}
