/*
 * Holds an animal's full record: identity, breed and status fields, pedigree details, arrival and
 * elimination data, and summary figures for milking and reproduction. Most dates are DateTime? and
 * most figures are nullable, so any field left unset stays null. LivestockPasture, in the same
 * file, describes a pasture period for animals given as one list string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Model.Animals
{
    /// <summary>
    /// Several codes come with a separate name field for display, for example acAnimalClassif with
    /// acAnimalClassifName.
    /// </summary>
    public class Livestock : BaseOfflineObject
    {
        public string acSex { get; set; }
        public string acName { get; set; }
        public string acAnimal { get; set; }
        public string acOrientation { get; set; }
        public string acBreed { get; set; }
        public string acStatus { get; set; }
        public string acTransponderCode { get; set; }
        public string acAnimalClassifName { get; set; }
        public string acAnimalClassif { get; set; }
        public DateTime? adDateBirth { get; set; }
        public DateTime? adDateOfElim { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acGmid { get; set; }
        public string acGmidName { get; set; }
        /// <summary>
        /// Non-nullable, so it reads 0 when no value is set, while acMoveKeyArrival beside it reads
        /// null in that case.
        /// </summary>
        public int anMoveNoArrival { get; set; }
        public string acMoveKeyArrival { get; set; }


        /// <summary>
        /// Pedigree fields carry the IDs, names, breeds and birth dates of the mother, the father
        /// and the mother's father directly on this record, not as links to other Livestock
        /// objects.
        /// </summary>
        public string acMothersFatherName { get; set; }
        public string acMothersFatherSID { get; set; }
        public string acMotherID { get; set; }
        public string acMotherName { get; set; }
        public string acBreedMother { get; set; }
        public DateTime? adDateBirthMother { get; set; }
        public string acFatherSID { get; set; }
        public string acFatherID { get; set; }
        public string acFatherName { get; set; }
        public string acBreedFather { get; set; }
        public DateTime? adDateBirthFather { get; set; }

        public string acColorAtBirth { get; set; }
        public string acGenotype { get; set; }
        public string acBirthID { get; set; }
        public string acHerdCode { get; set; }

        public string acGMIDArrival { get; set; }
        public string acMoveKeyElim { get; set; }
        
        public DateTime? adDateMarking { get; set; }
        public DateTime? adDateArrival { get; set; }
        public string acTypeArrival { get; set; }
        public DateTime? adRegDateCRG { get; set; }
        public string acIsAutoID { get; set; }
        public string acTypeArrivalName { get; set; }
        public string acTypeOfElimName { get; set; }
        public string animalStatusName { get; set; }
        public string productionStatusName { get; set; }
        public string healthStatusName { get; set; }
        public string acStatusHealth { get; set; }
        public string reproStatusName { get; set; }
        public string orientationName { get; set; }
        public string setOfFadnName { get; set; }
        public string setOfFadnCode { get; set; }
        public DateTime? adMoveDateArrival { get; set; }
        /// <summary>
        /// Movement prices are whole numbers here, while the movement and health records hold float
        /// prices.
        /// </summary>
        public int? anMovePriceArrival { get; set; }
        public int? anMovePriceElim { get; set; }
        public string homeGmid { get; set; }

        // header view info for milkings
        public int? lactationCount { get; set; }
        /// <summary>
        /// These summaries are nullable, so an unset figure stays null rather than showing as zero.
        /// </summary>
        public int? avgMilkDay { get; set; }
        public double? sumMilkKg { get; set; }
        public double? avgFatPercent { get; set; }
        public double? avgProteinPercent { get; set; }

        // header view info for reproduction
        public double? anInseminIndex { get; set; }
        /// <summary>
        /// Day averages are whole numbers, while the insemination index above is a double.
        /// </summary>
        public int? avgDaysCalvToInsemin { get; set; }
        public int? avgDaysBetweenInsemin { get; set; }
        public int? avgDaysBetweenCalvings { get; set; }
        public int? daysBetweenLastCalvings { get; set; }
        public int? avgInseminCount { get; set; }
        public int? avgDaysPregnant { get; set; }
        public int? anCalfCount { get; set; }
        public int? anLiveCalfCount { get; set; }
        public int? anDeadCalfCount { get; set; }
        public int? anCalvingsPerYear { get; set; }
        public int? anFirstInseminDays_pig { get; set; }
        public int? anServiceDays_pig { get; set; }
        public int? anServiceInterval_pig { get; set; }
        public string acHolding { get; set; }
    }

    /// <summary>
    /// Pasture period record. anLStockUnits is a non-nullable float that reads 0 when unset, while
    /// anDryMatterIntake is nullable.
    /// </summary>
    public class LivestockPasture : BaseOfflineObject
    {
        public int anNo { get; set; }
        public DateTime? adDate { get; set; }
        public DateTime? adDateEnd { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimalClassif { get; set; }
        public float anLStockUnits { get; set; }
        public string acNote { get; set; }
        public string acName { get; set; }
        public string acCA { get; set; }
        /// <summary>
        /// Animals on the pasture travel as one string rather than a collection, as in the other
        /// list fields of this model.
        /// </summary>
        public string acAnimalList { get; set; }
        public double? anDryMatterIntake { get; set; }
    }
}
