using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Model
{
    /// <summary>
    /// Represents License in pantheon
    /// </summary>
    public class License
    {
        /// <summary>
        /// If the license is demo or not. It is from DecryptedLicenseCode.
        /// </summary>
        public bool isDemo { get; set; }

        /// <summary>
        /// Represents LiLicense table anLkey column. It is ignored because we don't want to send this column to the mobile app.
        /// </summary>
        [IgnoreDataMember]
        public string acCode { get; set; }

        /// <summary>
        /// LicLic tables column Code decrypted.
        /// </summary>
        [IgnoreDataMember]
        public string acDecryptedCode { get; set; }

        /// <summary>
        /// Current license allowed quantity.
        /// </summary>
        public int quantity { get; set; }

        /// <summary>
        /// License expiration date.
        /// </summary>
        public DateTime expirationDate { get; set; }

        /// <summary>
        /// The current status of the license. Empty, Expired, Blocked, Conflict, Tampered...
        /// </summary>
        public string licenseStatus { get; set; }

        /// <summary>
        /// License type. Demo, PARC, PARE...
        /// </summary>
        public string licenseType { get; set; }

        /// <summary>
        /// Represents LiLicense table acName column.
        /// </summary>
        public string licenseName { get; set; }

        /// <summary>
        /// Represents LiLicense table acDescription column.
        /// </summary>
        public string licenseDescription { get; set; }

        /// <summary>
        /// The currently registered count for the current license.
        /// </summary>
        public int currentQuantity { get; set; }
    }
}
