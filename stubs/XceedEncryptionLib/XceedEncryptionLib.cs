// Stand-in: os tipos de interop da biblioteca COM Xceed Encryption (XceedEncryptionLib), que não se
// pode ter aqui. Só as interfaces e enumerações com os membros que SignatureValidator chama; nenhuma
// implementação. Os objetos COM são criados por CLSID, o que no Mono lança exceção, e a licença é
// recusada.
namespace XceedEncryptionLib
{
    public enum EXEEncryptionMode { emoFreeBlocks }

    public enum EXEPaddingMethod { epmFIPS81 }

    public interface XceedSigning
    {
        object SigningMethod { get; set; }
        bool License(string strLicenseKey);
        bool Verify(ref object vaSource, bool bEndOfData);
    }

    public interface XceedEncryption
    {
        object EncryptionMethod { get; set; }
        bool License(string strLicenseKey);
        object Decrypt(ref object vaEncryptedData, bool bEndOfData);
    }

    public interface XceedHashing
    {
        object HashingMethod { get; set; }
        bool License(string strLicenseKey);
        void Hash(ref object vaData, bool bEndOfData);
    }

    public interface DXceedRSASigningMethod
    {
        void set_PublicKey(ref object pvaPublicKey);
        void set_Signature(ref object pvaSignature);
    }

    public interface XceedSHAHashingMethod
    {
        short HashSize { get; set; }
        object HashValue { get; }
    }

    public interface XceedHavalHashingMethod
    {
        short HashSize { get; set; }
    }

    public interface XceedRijndaelEncryptionMethod
    {
        object HashingMethod { get; set; }
        EXEEncryptionMode EncryptionMode { get; set; }
        EXEPaddingMethod PaddingMethod { get; set; }
        void SetSecretKeyFromPassPhrase(string sPassPhrase, short nKeySize);
    }
}
