/*
 * Verifies an RSA signature over the license text, using Xceed COM components created by CLSID.
 * The public key arrives as hex of encrypted bytes. Those bytes are decrypted with Rijndael using
 * a key derived from a passphrase, set as the RSA public key, then SHA-hashed and compared with a
 * fixed hash. The signature is loaded and verified only when that hash matches. The Xceed
 * licensing is applied in the constructor and checked again in IsValid.
 */
using System;
using System.Runtime.InteropServices;
using XceedEncryptionLib;

namespace LicenseValidatorObtaLia
{
    internal class SignatureValidator
    {
        #region Fields

        private const string _licenseLibaryXceed = "XCEED-LICENSE-KEY-PLACEHOLDER";
        private const string _passwordPublicKey = "PUBLIC-KEY-PASSPHRASE-PLACEHOLDER";
        private const string _hasPublicKey = "E7FB251EC13D6952EF1BF1BA50F7BED6A4A622E8939AFCEE660F89C56AA42AFA";
        /// <summary>
        /// This one value sets both the SHA hash size and the key size derived from the passphrase.
        /// </summary>
        private const short _hashSize = 256;

        private XceedSigning _signer;
        private XceedEncryption _encripter;
        private XceedHashing _hash;

        #endregion Fields

        #region Internal Methods

        internal SignatureValidator()
        {
            // Each SignatureValidator creates its own COM objects, and LicenseValidator creates a
            // new SignatureValidator for each signature check.
            _signer = (XceedSigning)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("D865F1E7-BAC6-4ECA-B37B-0A5DDFF2D031")));
            _encripter = (XceedEncryption)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A0A61B00-96A6-457F-AA5E-AFA5167852E5")));
            _hash = (XceedHashing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("7EC04D5B-19A8-45EE-BCB0-6FE0067F9468")));
            
            //LIBERAR LICENÇA
            ValidateXceedLicense();
        }

        internal bool IsValid(string publicKey, string signature, string content)
        {
            //VALIDAR LICENCA
            if (ValidateXceedLicense() == false)
            {
                return false;
            }

            object pvarDescryptText = null;

            // CONVER PARA HEXADECIMAL CHAVE PUPBLICA CRIPTOGRAFADA
            object pvarEncryptText = publicKey.ConvertToHexaBytes();

            //INSTANCIAR ALGORITIMO DE ASSINATURA
            var signingMethod = (DXceedRSASigningMethod)_signer.SigningMethod;

            _encripter.EncryptionMethod = CreateEncryptionMethod();
            // The decrypted bytes serve twice: as the RSA public key, and as the input to the hash
            // that checks them.
            pvarDescryptText = _encripter.Decrypt(ref pvarEncryptText, true);

            signingMethod.set_PublicKey(ref pvarDescryptText);

            XceedSHAHashingMethod shaHashing = CreateShaHashing();

            //GERAR HASH
            PopulateHashing(ref pvarDescryptText, ref shaHashing);

            //VALIDAR HASH CHAVE PUBLICA
            bool isValid = ((byte[])shaHashing.HashValue).ConvertToString() == _hasPublicKey.ConvertToHexaBytes().ConvertToString();

            // The hash bytes and the constant's decoded bytes are compared one char per byte. A
            // mismatch returns false and never checks the signature.
            if (isValid)
            {
                pvarEncryptText = signature.ConvertToHexaBytes();
                signingMethod.set_Signature(ref pvarEncryptText);

                pvarDescryptText = content;

                return _signer.Verify(ref pvarDescryptText, true);
            }

            return false;
        }

        #endregion Internal Methods

        #region Private Methods

        private bool ValidateXceedLicense()
        {
            // The && operators stop at the first component whose License call fails.
            return _signer.License(_licenseLibaryXceed) && _encripter.License(_licenseLibaryXceed) && _hash.License(_licenseLibaryXceed);
        }

        private XceedSHAHashingMethod CreateShaHashing()
        {
            var shaHashing = (XceedSHAHashingMethod)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("231D1CF6-C578-411D-9B9B-48264355805D")));
            shaHashing.HashSize = _hashSize;
            return shaHashing;
        }

        /// <summary>
        /// The Haval method built here is used only as the Rijndael method's hashing method.
        /// </summary>
        private XceedHavalHashingMethod CreateHavalHashing()
        {
            var havalHashing = (XceedHavalHashingMethod)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A02A65C1-50E4-4E5D-B9D0-625D5DEBC671")));
            havalHashing.HashSize = _hashSize;
            return havalHashing;
        }

        private XceedRijndaelEncryptionMethod CreateEncryptionMethod()
        {
            var rijndaelEncryption = (XceedRijndaelEncryptionMethod)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("BBA63CAC-9913-4A13-9212-E97BB70C05C9")));

            // The hashing method is assigned before SetSecretKeyFromPassPhrase, so it is already
            // in place when the key is derived from the passphrase.
            rijndaelEncryption.HashingMethod = CreateHavalHashing();
            rijndaelEncryption.SetSecretKeyFromPassPhrase(_passwordPublicKey, _hashSize);
            rijndaelEncryption.EncryptionMode = EXEEncryptionMode.emoFreeBlocks;
            rijndaelEncryption.PaddingMethod = EXEPaddingMethod.epmFIPS81;

            return rijndaelEncryption;
        }

        private void PopulateHashing(ref object descryptText, ref XceedSHAHashingMethod shaHashing)
        {
            // The shared _hash object uses the given SHA method, and the caller reads the result
            // from that method's HashValue afterwards.
            _hash.HashingMethod = shaHashing;
            _hash.Hash(ref descryptText, true);
        }

        #endregion Private Methods
    }
}
