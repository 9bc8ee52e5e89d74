/*
 * Links a breed to an animal type set and an animal classification, all as text codes.
 */
namespace Model.BookCodedModel
{
    public class LivestockBreed : BaseOfflineObject
    {
        public string acSetOfAnimalType { set; get; }
        public string acAnimalClassif { set; get; }
        public string acBreed { set; get; }
    }
}
