/*
 * Carries a sync time range as two strings that are neither parsed nor checked.
 */
using Newtonsoft.Json;

namespace VetWebApi.Models
{
    public class SyncTime
    {
        public string timeFromSync { get; set; }
        public string timeToSync { get; set; }
    }
}
