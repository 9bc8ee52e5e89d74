/*
 * Describes a herd by code, name, animal type set, acGmid, classification, orientation and
 * registration number. Unlike most lookups here, it does not extend BaseOfflineObject. Instead it
 * carries its own nullable anQId.
 */
namespace Model.BookCodedModel
{
    public class LivestockHerd
    {
        public int? anQId { set; get; }
        public string acHerdCode { set; get; }
        public string acHerdName { set; get; }
        public string acAlphaAnimal { set; get; }
        public string acSetOfAnimalType { set; get; }
        public string acGmid { set; get; }
        public string acAnimalClassif { set; get; }
        public string acNote { set; get; }
        /// <summary>
        /// acHousingType holds a nullable int rather than text; it and anMaxNoOfAnimals use null
        /// for absent, not zero.
        /// </summary>
        public int? acHousingType { set; get; }
        public string acIsFeedlots { set; get; }
        public string acOrientation { set; get; }
        public int? anMaxNoOfAnimals { set; get; }
        public string acRegistrationNumber { set; get; }
    }
}
