/*
 * Carries a batch of fattening arrivals with one shared fattening type string.
 */
using System.Collections.Generic;

namespace Model.Animals.Fattening
{
    public class FatteningArrivalWrapper
    {
        public IEnumerable<FatteningArrival> fatteningArrivals { get; set; }
        public string fatteningType { get; set; }
    }
}
