/*
 * Names a database with its description and the localização blocked in it.
 */
namespace Torravo.TB.Modelo.Dominio
{
    public class OcorrenciaBaseLocalizacao
    {
        public string NomeBanco { get; set; }

        public string DescricaoBanco { get; set; }

        public string _LocalizacaoBloqueada;

        /// <summary>
        /// Null or empty reads back as "" and that value is stored, so the property never returns
        /// null; reading the public field directly skips this and can still give null.
        /// </summary>
        public string LocalizacaoBloqueada
        {
            get
            {
                if (string.IsNullOrEmpty(_LocalizacaoBloqueada))
                {
                    _LocalizacaoBloqueada = "";
                }
                return _LocalizacaoBloqueada;
            }
            set
            {
                _LocalizacaoBloqueada = value;
            }
        }
    }
}
