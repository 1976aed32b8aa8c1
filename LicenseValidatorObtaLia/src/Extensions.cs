using System;
using System.Text;

namespace LicenseValidatorObtaLia
{
    /// <summary>
    /// Conversions between hex text and bytes, and bytes to text one char per byte.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Convert string to haxadecimal bytes.
        /// </summary>
        /// <param name="text">Text to convert.</param>
        public static byte[] ConvertToHexaBytes(this string text)
        {
            // Assumes an even length of valid hex digits; an odd length throws in Substring, e.g.
            // "4A4" fails at index 2.
            var bytes = new byte[text.Length / 2];

            for (int i = 0; i < text.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(text.Substring(i, 2), 16);
            }

            return bytes;
        }

        /// <summary>
        /// Convert bytes to string.
        /// </summary>
        /// <param name="bytes">bytes to convert.</param>
        public static string ConvertToString(this byte[] bytes)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < bytes.Length; i++)
            {
                // Maps each byte to the char of the same code, e.g. 0xE9 to 'é', with no encoding,
                // so multi-byte UTF-8 is not decoded.
                sb.Append(Convert.ToChar(bytes[i]));
            }

            return sb.ToString();
        }
    }
}
