/*
 * Milk diary entry for a set of animals given as one string. It holds a total quantity as a double
 * and the workers as Model.General Worker objects.
 */
using Model.General;
using System.Collections.Generic;

namespace Model.Animals.Milk
{
    public class MilkDiary
    {
        public string acAnimalsList { get; set; }
        public string acGmid { get; set; }
        public string adDate { get; set; }
        public string acNote { get; set; }
        public string acWarehouse { get; set; }
        public string acSetOfAnimalType { get; set; }
        public double anQtyTotal { get; set; }
        public string acAnimalClassif { get; set; }
        public IEnumerable<Worker> workerArrayList { get; set; }
    }
}
