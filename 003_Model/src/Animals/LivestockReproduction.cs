/*
 * Reproduction event read back for an animal. It holds planned and actual start and end dates,
 * pregnancy check, removal and dry-off dates, the sire's details, the result and calf counts.
 */
using System;

namespace Model.Animals
{
    public class LivestockReproduction : BaseOfflineObject
    {
        public int anNo { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public string acVetNameAndService { get; set; }
        /// <summary>
        /// The price is a float, matching the other event records.
        /// </summary>
        public float anPrice { get; set; }
        public DateTime? adDateStart { get; set; }
        public DateTime? adDateStartPlan { get; set; }
        public DateTime? adDateEnd { get; set; }
        public DateTime? adDateEndPlan { get; set; }
        public DateTime? adDatePregCheck { get; set; }
        public DateTime? adDateRemoval { get; set; }
        public string acInseminTypeName { get; set; }
        public string acFatherId { get; set; }
        public string acFatherName { get; set; }
        public string acFatherSID { get; set; }
        /// <summary>
        /// The pregnancy flag is a string, while the calf counts below are non-nullable ints that
        /// read 0 when unset.
        /// </summary>
        public string acIsPregnant { get; set; }
        public string acResult { get; set; }
        public string acResultName { get; set; }
        public int anLiveCalfCount { get; set; }
        public int anDeadCalfCount { get; set; }
        public int anCalvesRemoved { get; set; }
        public string acNote { get; set; }
        public string acDocNo { get; set; }
        public DateTime? adDateDry { get; set; }
    }
}
