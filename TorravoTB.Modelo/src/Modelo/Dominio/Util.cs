/*
 * Plain holder of context values (prefeitura, vigência year, entidade, bank, unidade gestora,
 * report, file limits) with no logic or validation; ints default to 0 and strings to null.
 */
namespace Torravo.TB.Modelo.Dominio
{
    public class Util
    {
        public int idPrefeitura { get; set; }
        public string nomePrefeitura { get; set; }
        public int anoVigencia { get; set; }
        public int idEntidade { get; set; }
        public string nmBancoDestino { get; set; }
        public string dsNomeEntidade { get; set; }
        public string nmUnidadeGestora { get; set; }
        public int idUnidadeGestora { get; set; }
        public string nmRelatorioEspecifico { get; set; }
        public int idRelatorioEspecifico { get; set; }
        public int TamanhoMaximoArquivo { get; set; }
        public int ExisteArquivo { get; set; }
        public string dsObjetivo { get; set; }




        /// <summary>
        /// These four filter strings share names with filter properties of ParametrosPortal, but
        /// nothing here copies values between the two.
        /// </summary>
        public string filtroUnidadeGestora { get; set; }
        public string filtroUnidadeGestoraCodigo { get; set; }


        public string filtroOrgao { get; set; }
        public string filtroOrgaoCodigo { get; set; }
    }
}
