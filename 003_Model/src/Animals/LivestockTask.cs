/*
 * One scheduled livestock task, with the date of its next event, its workers as one string and the
 * total hours.
 */
using System;

namespace Model.Animals
{
    public class LivestockTask
    {
        /// <summary>
        /// Nullable id, unlike anQId in LivestockTaskWorker, which is a plain int.
        /// </summary>
        public int? anQId { get; set; }
        public string acAnimal { get; set; }
        public string acSetOfAnimalType { get; set; }
        public int anNo { get; set; }
        public string acEvent { get; set; }
        public DateTime? adDateNextEvent { get; set; }
        public string acNote { get; set; }
        public string acWorkersList { get; set; }
        public double anTotalHours { get; set; }
        public DateTime? adDate { get; set; }
        public bool isEdit { get; set; }
    }
}
