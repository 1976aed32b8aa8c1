/*
 * Parses and checks a license string of the form "signature,hexBody", once from the constructor
 * and again on each call to the public ValidateLicense. The body is decoded, parsed into a
 * LicenseInfo, then passed through the signature, application code, expiry and clock checks in
 * that order. A failing check adds one message and stops the checks after it. Any exception, from
 * parsing or from the signature library, is caught, its message is recorded and IsValid becomes
 * false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LicenseValidatorObtaLia
{
    public class LicenseValidator
    {
        #region Fields

        private string _licenseContent;
        private string _applicationCode;
        /// <summary>
        /// Messages accumulate across repeated calls, because the list is created only in the
        /// constructor.
        /// </summary>
        private IList<string> _errorMessage;

        #endregion Fields

        #region Properties
        /// <summary>
        /// ErrorMessage property.
        /// </summary>
        /// <value>
        /// ErrorMessage to value.
        /// </value>
        public IEnumerable<string> ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// IsValid property.
        /// </summary>
        /// <value>
        /// IsValid to value.
        /// </value>
        public bool IsValid { get; private set; }
        /// <summary>
        /// License property.
        /// </summary>
        /// <value>
        /// License to value.
        /// </value>
        public LicenseInfo License { get; private set; }

        /// <summary>
        /// LastVerificationDate property.
        /// </summary>
        /// <value>
        /// LastVerificationDate to value.
        /// </value>
        public DateTime LastVerificationDate { get; private set; }
        #endregion Properties

        #region Internal Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidator" /> class.
        /// </summary>
        /// <param name="licenseContent">Content licencse file.</param>
        /// <param name="applicationCode">The application code.</param>
        /// <param name="lastDateVerification">The last date verification.</param>
        public LicenseValidator(string licenseContent, string applicationCode, DateTime lastDateVerification)
        {
            _licenseContent = licenseContent;
            _applicationCode = applicationCode;
            _errorMessage = new List<string>();
            LastVerificationDate = lastDateVerification;

            ValidateLicense();
        }

        /// <summary>
        /// Validates the license.
        /// </summary>
        public void ValidateLicense()
        {
            try
            {
                // Each resource byte becomes one char and the CRLF pairs are removed, which leaves
                // the hex text that SignatureValidator decodes back into bytes.
                var publicKey = LicenseResource.ChavePublicaCriptografia.ConvertToString().Replace("\r\n", string.Empty);

                // content[0] is the signature and content[1] the hex body, and any fields after it
                // are ignored. Input with no comma throws IndexOutOfRangeException, which the
                // catch below records. Example: "AB12,41" gives signature "AB12" and text "A".
                var content = _licenseContent.Split(',');

                var signature = content[0];
                var text = content[1].ConvertToHexaBytes().ConvertToString();

                // The license is parsed before the signature is checked, so License holds the
                // parsed values even when a later check fails. A bad number or date throws here,
                // before any check runs.
                License = PopulateLicenseInfo(text);

                IsValid = ValidateLicense(publicKey, signature, text);

                if (IsValid)
                {
                    // Only a successful check moves LastVerificationDate to now, and
                    // ValidateServerDate later compares against that value.
                    LastVerificationDate = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                IsValid = false;
                _errorMessage.Add(ex.Message);
            }
        }

        #endregion Internal Methods

        #region Private Methods

        private bool ValidateLicense(string publicKey, string signature, string content)
        {
            // The && operators stop at the first false result, so these checks add at most one
            // message per call.
            return ValidateLicenseSignature(publicKey, signature, content) && ValidateApplicationCode() && ValidateLicenseDate() && ValidateServerDate();
        }

        private bool ValidateLicenseSignature(string publicKey, string signature, string content)
        {
            var signatureValidator = new SignatureValidator();

            if (signatureValidator.IsValid(publicKey, signature, content))
            {
                return true;
            }

            _errorMessage.Add("O conteúdo da licença está inválido.");
            return false;
        }

        private bool ValidateServerDate()
        {
            // This fails only when the stored date is later than the current clock, for example a
            // stored date of tomorrow.
            if (LastVerificationDate <= DateTime.Now)
            {
                return true;
            }

            _errorMessage.Add("A data do servidor foi alterada desde a última verificação.");
            return false;
        }

        private bool ValidateLicenseDate()
        {
            // Only the dates are compared, so a license that expires today still passes.
            if (License.ExpirationDate.Date >= DateTime.Today)
            {
                return true;
            }

            _errorMessage.Add(string.Format("A licença expirou em {0}.", License.ExpirationDate.ToString("dd/MM/yyyy")));
            return false;
        }

        private bool ValidateApplicationCode()
        {
            // The first five characters of SERIE must equal the application code exactly. A
            // shorter value throws ArgumentOutOfRangeException and a missing one throws
            // NullReferenceException, and the catch records both.
            if (License.SerialNumber.Substring(0, 5) == _applicationCode)
            {
                return true;
            }

            _errorMessage.Add("A licença não pertence a esta aplicação.");
            return false;
        }

        private LicenseInfo PopulateLicenseInfo(string content)
        {
            int position;
            var licenseInfo = new LicenseInfo();

            // Lines are split on CRLF only, and any line without '=' is skipped.
            var lines = content.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var line in lines)
            {
                position = line.IndexOf('=');
                if (position >= 0)
                {
                    SetPropertyLicenseInfo(line, position, ref licenseInfo);
                }
            }

            return licenseInfo;
        }

        private void SetPropertyLicenseInfo(string content, int position, ref LicenseInfo licenseInfo)
        {
            // The line is split at the first '=', so "CLIENTE=A=B" gives key CLIENTE and value
            // "A=B". Keys are case-sensitive, unknown keys are ignored, and a repeated key keeps
            // its last value.
            var key = content.Substring(0, position);
            var value = content.Substring(position + 1);

            if (key == "CLIENTE")
            {
                licenseInfo.Client = value;
                return;
            }

            if (key == "EMPRESA")
            {
                licenseInfo.Company = Convert.ToInt16(value);
                return;
            }

            if (key == "EXPIRACAO")
            {
                // The pt-BR culture reads the day before the month, as in "31/12/2030".
                licenseInfo.ExpirationDate = DateTime.Parse(value, CultureInfo.CreateSpecificCulture("pt-BR"));
                return;
            }

            if (key == "HABILITACOES")
            {
                licenseInfo.License = Convert.ToInt16(value);
                return;
            }

            if (key == "MODULOS")
            {
                // The body arrives hex-encoded, so its commas did not affect the outer split on
                // the license string.
                licenseInfo.Modules = value.Split(',');
                return;
            }

            if (key == "SERIE")
            {
                licenseInfo.SerialNumber = value;
                return;
            }

            if (key == "USUARIOS")
            {
                licenseInfo.Users = Convert.ToInt16(value);
                return;
            }

            if (key == "VERSAO")
            {
                licenseInfo.Version = value;
                return;
            }
        }

        #endregion Private Methods
    }
}
