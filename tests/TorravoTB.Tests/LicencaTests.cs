/*
 * Checks that the license manager reads every field of a license file even when it refuses that
 * file. Arquivo writes the content to a uniquely named temp file. Hexa turns each character into
 * uppercase hex, for example 'A' into '41', so that a plain key=value text can be placed after a
 * prefix and a comma.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LicenseValidatorObtaLia;
using Xunit;

namespace TorravoTB.Tests
{
    public class LicencaTests
    {
        private static string Arquivo(string conteudo)
        {
            var caminho = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lic");
            File.WriteAllText(caminho, conteudo);
            return caminho;
        }

        private static string Hexa(string texto)
        {
            // X2 gives at least two digits per character; a character above 0xFF would give more.
            return string.Concat(texto.Select(c => ((int)c).ToString("X2")));
        }

        [Fact]
        public void TextoBemFormadoELidoMasRecusado()
        {
            var texto = "CLIENTE=Prefeitura\r\nEMPRESA=3\r\nEXPIRACAO=31/12/2099\r\nMODULOS=TB,GP\r\nSERIE=12345ABC\r\nUSUARIOS=10\r\nVERSAO=1.0";
            // The manager is given the file, an application code and today's date. Its Current
            // result keeps the parsed License even though IsValid is false.
            var licenca = new LicenseManager(Arquivo("ABCD," + Hexa(texto)), "12345", DateTime.Today).Current;

            Assert.False(licenca.IsValid);
            Assert.NotEmpty(licenca.ErrorMessage);
            Assert.Equal("Prefeitura", licenca.License.Client);
            Assert.Equal(3, licenca.License.Company);
            Assert.Equal(new DateTime(2099, 12, 31), licenca.License.ExpirationDate);
            Assert.Equal(new[] { "TB", "GP" }, licenca.License.Modules);
            Assert.Equal("12345ABC", licenca.License.SerialNumber);
            Assert.Equal(10, licenca.License.Users);
            Assert.Equal("1.0", licenca.License.Version);
        }
    }
}
