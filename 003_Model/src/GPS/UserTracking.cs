/*
 * Holds one recorded position for a user: id, timestamp, longitude, latitude, altitude, accuracy,
 * inserting user id and provider string.
 */
using System;

namespace Model.GPS
{
    public class UserTracking
    {
        public int anQId { get; set; }
        public DateTime adDate { get; set; }
        public decimal anLongitude { get; set; }
        public decimal anLatitude { get; set; }
        public decimal anAltitude { get; set; }
        public decimal anAccuracy { get; set; }
        public int anUserIns { get; set; }
        public string provider { get; set; }
    }
}
