/*
 * Pairs birth date, sex, orientation and animal type with an estimated price held as a double.
 */
using System;

namespace Model.Animals
{
    public class LivestockEstimatedPrice
    {
        public DateTime? adDateOfBirth { get; set; }
        public string acSex { get; set; }
        public string acOrientation { get; set; }
        public string acAnimalType { get; set; }
        public double anEstimatedPrice { get; set; }
    }
}
