/*
 * Holds a license file path and reads the whole file as one string, after first checking that the
 * file exists. The application code is stored, but no member shown here reads it.
 */
using System.IO;

namespace LicenseValidatorObtaLia
{
    internal class LicenseReader
    {
        #region Fields

        private string _physicalPath;
        private string _applicationCode;

        #endregion Fields

        #region Internal Methods

        internal LicenseReader(string physicalPath, string applicationCode)
        {
            _physicalPath = physicalPath;
            _applicationCode = applicationCode;
        }

        internal string ReadLicenseFile()
        {
            return File.ReadAllText(GetLicenseFilePath());
        }

        #endregion Internal Methods

        #region Private Methods

        private string GetLicenseFilePath()
        {
            var physicalPath = new FileInfo(_physicalPath);

            // A missing path raises FileNotFoundException with the path in its message, and
            // otherwise the absolute path is returned.
            if (!physicalPath.Exists)
            {
                throw new FileNotFoundException(string.Format("Nenhum arquivo de licença encontrado em {0}.", _physicalPath));
            }

            return physicalPath.FullName;
        }

        #endregion Private Methods
    }
}
