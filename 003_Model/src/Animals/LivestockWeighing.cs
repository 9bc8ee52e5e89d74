/*
 * One weighing of an animal, with weight, unit and daily gain both since the last weighing and
 * over the life cycle. isEdit and isErased are plain bool flags.
 */
using System;

namespace Model.Animals
{
    public class LivestockWeighing : BaseOfflineObject
    {
        public int anNo { get; set; }
        public string acAnimal { get; set; }
        public string acSetOfAnimalType { get; set; }
        public double? anIncGramsPerDaySinceLast { get; set; }
        public double? anIncGramsPerDayLifeCycle { get; set; }
        public DateTime? adDate { get; set; }
        public string acUM { get; set; }
        public double? anWeight { get; set; }
        public bool isEdit { get; set; }
        public bool isErased { get; set; }
    }
}
