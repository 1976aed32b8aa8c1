/*
 * Carries one stored file for a process, keyed by process year, number and sequence plus the file
 * id, with its raw bytes, extension and name held separately.
 */
namespace Torravo.TB.DominioAdmTB.Dominio
{
    public class ArquivosLC
    {       
        public int dtAnoProcesso { get; set; }

        public int nrProcesso { get; set; }

        public int nrSequenciaProcesso { get; set; }

        public int idArquivo { get; set; }

        public byte[] arquivo { get; set; }

        public string extensao { get; set; }

        public string nmArquivo { get; set; }
    }
}
