/*
 * Keeps one LicenseValidator built from the license file text and rebuilds it when Current is read
 * and a new check is needed. The constructor creates the reader, stores the application code and
 * the verification date, then validates at once, so a missing license file makes the constructor
 * throw. Current rebuilds the validator when the stored date is not today or the last result was
 * invalid. The manager sets _lastVerificationDate only in the constructor, so a date from an
 * earlier day makes every read of Current read the file again.
 */
using System;

namespace LicenseValidatorObtaLia
{
    public class LicenseManager
    {
        #region Fields

        private string _applicationCode;
        private LicenseReader _licenseReader;
        private DateTime _lastVerificationDate;
        private LicenseValidator _licenseCurrent;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Current property.
        /// </summary>
        /// <value>
        /// Current to value.
        /// </value>
        public LicenseValidator Current
        {
            get
            {
                // The null test runs first so that MustReevaluateLicense never dereferences a null
                // _licenseCurrent.
                if (_licenseCurrent == null || MustReevaluateLicense())
                {
                    ValidateLicense();
                }

                return _licenseCurrent;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager" /> class.
        /// </summary>
        /// <param name="licensePhysicalPath">The license physical path.</param>
        /// <param name="applicationCode">The application code.</param>
        /// <param name="lastVerificationDate">Last date that license was verified.</param>
        public LicenseManager(string licensePhysicalPath, string applicationCode, DateTime lastVerificationDate)
        {
            _licenseReader = new LicenseReader(licensePhysicalPath, applicationCode);
            _applicationCode = applicationCode;
            _lastVerificationDate = lastVerificationDate;

            ValidateLicense();
        }
        #endregion Public Methods

        #region Private Methods

        private void ValidateLicense()
        {
            // Each call reads the file again and passes the manager's own stored date, not the
            // LastVerificationDate the previous validator updated.
            _licenseCurrent = new LicenseValidator(_licenseReader.ReadLicenseFile(), _applicationCode, _lastVerificationDate);
        }

        private bool MustReevaluateLicense()
        {
            // For example, with a stored date of yesterday this returns true on every call,
            // whatever IsValid holds.
            return _lastVerificationDate.Date != DateTime.Today || !_licenseCurrent.IsValid;
        }

        #endregion Private Methods
    }
}
