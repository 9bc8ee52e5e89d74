using System;

namespace Model
{
    /// <summary>
    /// Represents enums for license data.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// The current status of the license. Empty, Expired, Blocked, Conflict, Tampered...
        /// </summary>
        public enum LicenseStatus
        {
            /// <summary>
            /// The numeric values are what Json.NET writes by default, so renumbering a member
            /// changes the meaning of values already sent or stored.
            /// </summary>
            Empty = 0,
            Valid = 1,
            Invalid = 2,
            Expired = 3,
            Blocked = 4,
            Conflict = 5,
            Tampered = 6,
            OverLimit = 7,
            NoLicense = 8
        }

        /// <summary>
        /// License type. Demo, PARC, PARE...
        /// </summary>
        public enum LicenseTypeFarmer
        {
            /// <summary>
            /// Each farmer licence type keeps a fixed number. New codes should take new numbers
            /// rather than reuse existing ones.
            /// </summary>
            UNKNOWN = 0, PAFK = 1, PAFE = 2, PAFD = 3, PAFN = 4, PAFG = 5, PAFC = 6, PAFJ = 7, PAFI = 8, PAFB = 9, PAMF = 10,
            PAVC = 11, PAVM = 12, PACS = 13, PAMB = 14, PA2S = 15,
            // The descriptive names the licence check switches on, one for each code above.
            Unknown = UNKNOWN, Wine = PAFK, Wineyard = PAFE, Vegetables = PAFD, Pigs = PAFN, CattleAndHoofed = PAFG, Orchard = PAFC,
            Chickens = PAFJ, GoatsAndSheeps = PAFI, Agriculture = PAFB, PantheonMF = PAMF, PantheonVetClient = PAVC,
            PantheonVetMaster = PAVM, PantheonConnector = PACS, MeteoBlue = PAMB, Sentinel = PA2S
        }

        /// <summary>
        /// Represents type of change on current license in license refresh
        /// </summary>
        public enum LicenseChangeType
        {
            /// <summary>
            /// None = 0 is the default for an unset field.
            /// </summary>
            None = 0,
            NewLicense = 1,
            QuantityIncrease = 2,
            QuantityDecrease = 3
        }

        /// <summary>
        /// License type - PARC, PARE... Used in fafka.
        /// </summary>
        public enum LicenseType
        {
            /// <summary>
            /// NULL = 0 is the value an unset LicenseType field holds.
            /// </summary>
            NULL = 0,
            DEMO = 1,
            PARA = 2,
            PARC = 3,
            PARF = 4,
            Demo = DEMO,
            System = 5,
            Farm = 6
        };

        /// <summary>
        /// Holds a status, expiration and type together. Each part defaults to its zero member or
        /// DateTime.MinValue.
        /// </summary>
        public class LicenseStatusData
        {
            public LicenseStatus LicenseStatus { get; set; }
            public DateTime ExpirationDate { get; set; }
            public LicenseType LicenseType { get; set; }
        }

        /// <summary>
        /// LicLic.hrLicense.acCode or LicLic.sloLicense.acCode ; LicLic.sloNewLicense.acCode
        /// </summary>
        public enum LicenseLocalization
        {
            /// <summary>
            /// No explicit numbers are given, so HR = 0 and SI = 1, and reordering the members
            /// swaps them.
            /// </summary>
            HR, SI, W, L
        }
    }

}
