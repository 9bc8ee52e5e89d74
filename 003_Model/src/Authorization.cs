/*
 * Holds one authorization record as plain settable properties, and declares its own anQId instead
 * of inheriting it from BaseOfflineObject.
 */
using System;

namespace Model
{
    /// <summary>
    /// Represents the table TFAAuthorization in pantheon. Used in reports
    /// </summary>
    public class Authorization
    {
        public int anQId { get; set; }

        public string acFunction { get; set; }

        public string acFuncAbove { get; set; }

        public string acName { get; set; }

        public string acLicences { get; set; }

        public int anDaysForCha { get; set; }

        public int anPermissionSelect{ get; set; }

        public int anPermissionUpdate { get; set; }

        public int anPermissionDelete { get; set; }

        /// <summary>
        /// Nullable, so a record with no change time keeps null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? adTimeChg { get; set; }
    }
}
