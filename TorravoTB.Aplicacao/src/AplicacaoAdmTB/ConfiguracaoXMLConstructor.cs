/*
 * Factory that builds a ConfiguracaoXML over a new ConfiguracaoesXmlADO repository, passing on the
 * XML path it receives.
 */
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class ConfiguracaoXMLConstructor
    {
        public static ConfiguracaoXML ConfiguracaoXMLADO(string caminhoXML)
        {
            return new ConfiguracaoXML(new ConfiguracaoesXmlADO(), caminhoXML);
        }
    }
}
