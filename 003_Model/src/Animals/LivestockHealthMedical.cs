/*
 * One medication line of an animal's health event, numbered by anNo and anSeqNo, with quantity,
 * unit, warehouse and repeat schedule.
 */
using System;

namespace Model.Animals
{
    public class LivestockHealthMedical : BaseOfflineObject
    {
        public int anNo { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public int anSeqNo { get; set; }
        public string acMedical { get; set; }//medication
        /// <summary>
        /// A whole-number quantity, whereas the temp medication entry holds a double.
        /// </summary>
        public int anQty { get; set; }
        public string acUM { get; set; }
        public int anRepetitions { get; set; }

        public DateTime? adDateEnd { get; set; }
        public string acWarehouse { get; set; }
        public int anRepeatEveryNDays { get; set; }
        public DateTime? adDate { get; set; }

        public string acKey { get; set; }
    }
}
