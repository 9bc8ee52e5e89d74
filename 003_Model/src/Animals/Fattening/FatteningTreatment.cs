using System;
using System.Threading.Tasks;

namespace Model.Animals.Fattening
{
    /// <summary>
    /// Treatment event for a fattening group, with the meat withdrawal end date and the vet file
    /// number.
    /// </summary>
    public class FatteningTreatment
    {
        /// <summary>
        /// Public field rather than a property, as in FatteningFeeding.
        /// </summary>
        public FatteningGroup fatteningGroup;

        /// <summary>
        /// Event date
        /// </summary>
        public DateTime? adEventDate { get; set; }

        /// <summary>
        /// Withdrawal end date for meat
        /// </summary>
        public DateTime? adMeatWidhrawlEnd { get; set; }

        /// <summary>
        /// Vet service
        /// </summary>
        public string acVetService { get; set; }

        /// <summary>
        /// Task
        /// </summary>
        public string acTask { get; set; }

        /// <summary>
        /// Worker
        /// </summary>
        public string acWorker { get; set; }

        /// <summary>
        /// Animal
        /// </summary>
        public string acGmid { get; set; }

        /// <summary>
        /// Group
        /// </summary>
        public string acGroup { get; set; }

        /// <summary>
        /// Disease
        /// </summary>
        public string acDisease { get; set; }

        /// <summary>
        /// Disease type
        /// </summary>
        public string acDiseaseType { get; set; }

        /// <summary>
        /// Total working hours spent on the treatment.
        /// </summary>
        public int anTotalHours { get; set; }

        /// <summary>
        /// Number of animals
        /// </summary>
        public int anNoOfAnimals { get; set; }

        /// <summary>
        /// Vet № Ветеринарно досие № (VU1, VU3, VU4)
        /// </summary>
        public int anVetNo { get; set; }

        /// <summary>
        /// Cost
        /// </summary>
        public double anCost { get; set; }
    }
}
