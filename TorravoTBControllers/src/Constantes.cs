/*
 * State acronyms for which the open-data menu command is shown.
 */
namespace Torravo.TB.Controllers
{
    public class Constantes
    {
        public static readonly string[] ESTADOS_LIBERADOS_DADOS_ABERTOS = new string[] { "ES", "PE", "SP" };
    }
}
