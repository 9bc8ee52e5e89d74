/*
 * Groups egg packing rows under one header. The wrapper carries the subject, type and driver, and
 * keeps the hatch and packing dates as strings. Each EggProduction row carries its own quantities,
 * warehouse and holding, with typed DateTime? dates.
 */
using System;
using System.Collections.Generic;

namespace Model.Animals
{
    public class EggProductionWrapper
    {
        public string acGmid { get; set; }
        public string acName { get; set; }
        public string acSubject { get; set; }
        public string acType { get; set; }
        public string hatchDate { get; set; }
        public string packingDate { get; set; }
        /// <summary>
        /// Boolean, unlike the string flags used elsewhere in this model, and false when not set.
        /// </summary>
        public bool isEggCollecting { get; set;}

        public string acDriver { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned and must be checked before it is
        /// enumerated.
        /// </summary>
        public IEnumerable<EggProduction> packingItemsList { get; set; }
    }

    public class EggProduction
    {
        public int anQId { get; set; }
        public string acPackingItem { get; set; }
        /// <summary>
        /// Quantities and counts are nullable, so a missing value stays distinct from a recorded
        /// zero.
        /// </summary>
        public int? anQty { get; set; }
        public string acPackedItem { get; set; }
        public int? anPackedEggsQty { get; set; }
        public int? anHatchedEggsQty { get; set; }
        public int? anEggsOnStock { get; set; }
        public int? anShrinkage { get; set; }
        public double? anEggsWeight { get; set; }
        public int? anNoOfItemsInPack { get; set; }
        public string acWarehouse { get; set; }
        public string acAnimalGroup { get; set; }
        public DateTime? adHatchingDate { get; set; }
        public DateTime? adPackingDate { get; set; }
        public string acHolding { get; set; }
        public string acKey { get; set; }
        public int? anNoKey { get; set; }
    }
}
