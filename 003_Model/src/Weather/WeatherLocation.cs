/*
 * Holds a weather location with coordinates, int flags for active, default, trial and ordered, an
 * order status and an optional expiration date.
 */
using System;

namespace Model.Weather
{
    public class WeatherLocation : BaseOfflineObject
    {
        public string acLocation { get; set; }
        public int anActive { get; set; }
        public int anIsDefault { get; set; }
        public double anLat { get; set; }
        public double anLon { get; set; }

        public int anIsTrial { set; get; }
        public string acOrderStatus { set; get; }
        public int anIsOrdered { set; get; }
        public DateTime? adExpirationDate { set; get; }
    }
}
