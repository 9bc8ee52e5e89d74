/*
 * One lactation of an animal, numbered by anNo, with calving date, milk day and several nullable
 * milk quantity figures.
 */
using System;

namespace Model.Animals.Milk
{
    public class LactationCycle : BaseOfflineObject
    {
        public string acAnimal { get; set; }
        public int anNo { get; set; }
        public DateTime? adDateCalving { get; set; }
        public int? anMilkDay { get; set; }
        public double? anNormativeMilkQty305 { get; set; }
        public double? anMilkControls305D { get; set; }
        public double? anMilkControlsFull { get; set; }
        public double? anActualMilkingQty { get; set; }
    }
}
