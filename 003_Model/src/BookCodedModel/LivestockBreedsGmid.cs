/*
 * Repeats LivestockBreed's three fields and adds acGmid. The two classes are unrelated by
 * inheritance, so a change to one does not reach the other.
 */
namespace Model.BookCodedModel
{
    public class LivestockBreedsGmid : BaseOfflineObject
    {
        public string acSetOfAnimalType { set; get; }
        public string acAnimalClassif { set; get; }
        public string acBreed { set; get; }
        public string acGmid { set; get; }
    }
}
