/*
 * Gathers many lookup lists into one BaseOfflineObject so they can travel as a single value. Each
 * list is an IEnumerable that stays null until set, so callers should check it before enumerating.
 * A list backed by a deferred query may also run again on each enumeration. Not every element type
 * derives from BaseOfflineObject: LivestockHerd and StockSerialNo are plain classes with their own
 * anQId.
 */
using System.Collections.Generic;
using Model.Animals.Health;
using Model.Animals;

namespace Model.BookCodedModel
{
    public class BookCoded : BaseOfflineObject
    {
        /// <summary>
        /// The GenericBookCoded lists all share one type and name shape, so only the property name
        /// tells one code set from another.
        /// </summary>
        public IEnumerable<GenericBookCoded> ListLivestockInseminType { get; set; }
        public IEnumerable<GenericBookCoded> ListLivestockReprodResultType { get; set; }
        public IEnumerable<Workers> ListWorkers { get; set; }
        public IEnumerable<Tools> ListTools { get; set; }
        /// <summary>
        /// Cost centers reuse the Documents CostDrv type, which pairs an acCostDrv code with a
        /// name.
        /// </summary>
        public IEnumerable<Model.Documents.CostDrv> ListCostCenters { get; set; }
        public IEnumerable<LivestockGenotype> ListLivestockGenotype { get; set; }
        public IEnumerable<ArrivalType> ListLivestockMovementType { get; set; }
        public IEnumerable<VetEventType> ListLivestockVetEventType { get; set; }
        public IEnumerable<LivestockVeterinarian> ListLivestockVeterinarians { get; set; }
        public IEnumerable<GenericBookCoded> ListLivestockHealthStatusType { get; set; }
        public IEnumerable<LivestockOrientation> ListLivestockOrientation { get; set; }
        public IEnumerable<LivestockHerd> ListLivestockHerd { get; set; }
        public IEnumerable<LivestockFadn> ListLivestockFadn { get; set; }
        public IEnumerable<AgricultureProtectionType> ListAgricultureProtectionType { get; set; }
        public IEnumerable<GenericBookCoded> ListAgricultureCAOrientation { get; set; }
        public IEnumerable<GenericBookCoded> ListAgricultureEcoStatus { get; set; }
        public IEnumerable<GenericBookCoded> ListAgricultureTaskActivities { get; set; }
        public IEnumerable<GenericBookCoded> ListAgricultureTreatmentType { get; set; }
        public IEnumerable<AgricultureProtectOnForecast> ListAgricultureProtectOnForecast { get; set; }
        public IEnumerable<Country> ListCountries { get; set; }
        public IEnumerable<Post> ListPosts { get; set; }
        public IEnumerable<PigFattening> ListPigFattening { get; set; }
        public IEnumerable<PigDisposal> ListPigDisposal { get; set; }
        public IEnumerable<PoultryMeat> ListPoultryMeat { get; set; }
        public IEnumerable<Contract> ListContracts { get; set; }
        public IEnumerable<StockSerialNo> ListStockSerialNo { get; set; }
    }
}
