/*
 * Animal group filter built from herd, animal type, status and sex criteria. It adds From/To
 * ranges on age, weight, birth days, treatment, insemination, dry-off and withdrawal periods. Each
 * bound is a separate nullable int, so either side of a range can be left unset.
 */
using Model.Animals;

namespace Model.Bluetooth
{
    public class AnimalGroupsFilter : BaseOfflineObject
    {
        public string acAnimalGroupFilterName { get; set; }
        public string acAnimalGroupFilterDescription { get; set; }
        public string acHerdCode { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acStatus { get; set; }
        public string acSex { get; set; }
        public int? anAgeInDaysFrom { get; set; }
        public int? anAgeInDaysTo { get; set; }
        public int? anWeightFrom { get; set; }
        public int? anWeightTo { get; set; }
        public int? anDaysAfterBirthFrom { get; set; }
        public int? anDaysAfterBirthTo { get; set; }
        public int? anDaysToAnticDateOfBirthFrom { get; set; }
        public int? anDaysToAnticDateOfBirthTo { get; set; }

        /// <summary>
        /// The colors are plain nullable ints, and the model applies no format to them.
        /// </summary>
        public int? anColorDefault { get; set; }
        public int? anColorOnRegister { get; set;}
        public string acFlagOnAnimalRecord { get; set; }

        /// <summary>
        /// There are three separate string flags: acIsActive, acIsActiveAnimals and
        /// acIsEliminatedAnimals.
        /// </summary>
        public string acIsActive { get; set; }
        public string acIsActiveAnimals { get; set; }
        public string acIsEliminatedAnimals { get; set; }
        /// <summary>
        /// The ad-prefixed treatment, insemination and dry-off ranges are int?, like the
        /// an-prefixed ranges, not dates.
        /// </summary>
        public int? adDaysAfterTreatmentFrom { get; set; }
        public int? adDaysAfterTreatmentTo { get; set; }
        public string acTreatmentMedication { get; set; }

        public int? adDaysAfterInseminationFrom { get; set; }
        public int? adDaysAfterInseminationTo { get; set; }
        public string acInseminationSireID { get; set; }

        public int? adDaysAfterDryOffFrom { get; set; }
        public int? adDaysAfterDryOffTo { get; set; }

        public string acDisease { get; set; }
        public string acVetService { get; set; }
        /// <summary>
        /// Withdrawal ranges come as separate milk and meat pairs.
        /// </summary>
        public int? anDaysWithdrawalMilkFrom { get; set; }
        public int? anDaysWithdrawalMilkTo { get; set; }
        public int? anDaysWithdrawalMeatFrom { get; set; }
        public int? anDaysWithdrawalMeatTo { get; set; }
    }
}
