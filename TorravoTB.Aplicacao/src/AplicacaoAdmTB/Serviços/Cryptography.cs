/*
 * Encrypts and decrypts strings with TripleDES. Both methods derive the 16-byte key as the MD5
 * hash of the ASCII key text, use ECB mode with the provider's default padding, and carry
 * ciphertext as Base64. A value encrypted with one key decrypts only with the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Torravo.TB.AplicacaoAdmTB.Serviços
{
    public static class Cryptography
    {
        //Método para Criptografa a Senha 
        public static string CriptografaSenha(string text, string chave)
        {
            try
            {
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

                byte[] keyhash, buffer;

                string Key = chave;

                keyhash = hashmd5.ComputeHash(Encoding.ASCII.GetBytes(Key));
                des.Key = keyhash;

                des.Mode = CipherMode.ECB;
                // ASCII encoding turns any non-ASCII character into '?', so such text does not
                // round-trip.
                buffer = Encoding.ASCII.GetBytes(text);

                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(buffer, 0, buffer.Length));
            }
            catch (Exception er)
            {
                // Any failure returns this message text instead of throwing, so the result is a
                // string in every case.
                return string.Format("Digite os valores Corretamente : {0}", er.Message);
            }

        }

        /// <summary>
        /// Método que descriptografa a Senha passada no campo
        /// </summary>
        public static string DescriptografaSenha(string strCriptografada, string chave)
        {
            try
            {
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider HashMD5 = new MD5CryptoServiceProvider();

                byte[] KeyHash, Buffer;

                string Key = chave;


                KeyHash = HashMD5.ComputeHash(Encoding.ASCII.GetBytes(Key));
                tdes.Key = KeyHash;

                tdes.Mode = CipherMode.ECB;

                // Input that is not valid Base64 throws here and ends in the same message string
                // as other failures.
                Buffer = Convert.FromBase64String(strCriptografada);
                string value = Encoding.ASCII.GetString(tdes.CreateDecryptor().TransformFinalBlock(Buffer, 0,
                Buffer.Length));
                tdes = null;
                return value;
            }
            catch (Exception er)
            {
                return string.Format("Digite os valores Corretamente : {0}", er.Message);
            }
        }
    }
}
