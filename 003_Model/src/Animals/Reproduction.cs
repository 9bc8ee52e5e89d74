/*
 * Reproduction event with most dates and flags held as strings, unlike the DateTime? fields of
 * LivestockReproduction, while the live and dead calf counts stay ints.
 */
namespace Model.Animals
{
    public class Reproduction
    {
        public string acIsUpdate { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public int anNo { get; set; }
        public string adDateStartPlan { get; set; }
        public string adDateStart { get; set; }
        public string acInseminType { get; set; }
        public string acFatherID { get; set; }
        public string acFatherName { get; set; }
        public string acFatherSID { get; set; }
        public string adDatePregCheck { get; set; }
        public string acIsPregnant { get; set; }
        public string adDateEnd { get; set; }
        public string acResult { get; set; }
        public int anLiveCalfCount { get; set; }
        public int anDeadCalfCount { get; set; }
        public string adDateEndPlan { get; set; }
        /// <summary>
        /// anCalvesRemoved is a string here but an int in LivestockReproduction, so copying between
        /// the two needs a conversion.
        /// </summary>
        public string anCalvesRemoved { get; set; }
        public string adDateRemoval { get; set; }
        public string acNote { get; set; }
        public string acDocNo { get; set; }
        public decimal? anPriceNotice { get; set; }
        public string acVetService { get; set; }
        /// <summary>
        /// The vet number and the price notice above are both nullable, so they can be left unset.
        /// </summary>
        public int? anVetNo { get; set; }
        public string adDateDry { get; set; }
    }
}
