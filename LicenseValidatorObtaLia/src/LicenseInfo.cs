using System;

namespace LicenseValidatorObtaLia
{
    /// <summary>
    /// Holds the fields parsed from the license text. Any key the file omits keeps its default:
    /// null for strings and arrays, zero for shorts, DateTime.MinValue for the expiration date.
    /// </summary>
    public class LicenseInfo
    {
        #region Properties

        /// <summary>
        /// Client property.
        /// </summary>
        /// <value>
        /// Client to value.
        /// </value>
        public string Client { get; set; }

        /// <summary>
        /// Modules property.
        /// </summary>
        /// <value>
        /// Modules to value.
        /// </value>
        public string[] Modules { get; set; }

        /// <summary>
        /// License property.
        /// </summary>
        /// <value>
        /// License to value.
        /// </value>
        public short License { get; set; }

        /// <summary>
        /// ExpirationDate property.
        /// </summary>
        /// <value>
        /// ExpirationDate to value.
        /// </value>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Company property.
        /// </summary>
        /// <value>
        /// Company to value.
        /// </value>
        public short Company { get; set; }

        /// <summary>
        /// SerialNumber property.
        /// </summary>
        /// <value>
        /// SerialNumber to value.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Users property.
        /// </summary>
        /// <value>
        /// Users to value.
        /// </value>
        public short Users { get; set; }

        /// <summary>
        /// Version property.
        /// </summary>
        /// <value>
        /// Version to value.
        /// </value>
        public string Version { get; set; }

        #endregion Properties
    }
}
