/*
 * Carries a user's sync state: last sync time and row version, plus device, app and install ids.
 */
using System;

namespace Model.Offline
{
    public class RegisterModel
    {
        public String acUsername { get; set; }
        public DateTime? adLastDateTimeSync { get; set; }
        public long abLastRowVersionSync { get; set; }
        public string acDeviceId { get; set; }
        public string acAppId { get; set; }
        public string acInstallId { get; set; }
    }
}
