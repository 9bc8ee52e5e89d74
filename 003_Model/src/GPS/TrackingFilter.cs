/*
 * Holds the filter for tracking queries: a date, a from and to time kept as strings, a provider
 * flag and user ids.
 */
using System;

namespace Model.GPS
{
    public class TrackingFilter
    {
        public DateTime date { get; set; }
        public string timeFrom { get; set; }
        public string timeTo { get; set; }
        public bool onlyGpsProvider { get; set; }
        public int[] acWorkersUserId { set; get; }
    }
}
