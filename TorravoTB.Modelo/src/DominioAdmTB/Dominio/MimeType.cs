/*
 * Enum with two members, Imagens and Publicacoes; Imagens has value 0.
 */
namespace Torravo.TB.DominioAdmTB.Dominio
{
    public enum MimeType
    {
        Imagens,
        Publicacoes
    }
}
