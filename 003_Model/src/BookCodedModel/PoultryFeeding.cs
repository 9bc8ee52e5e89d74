/*
 * Carries a herd's code, name, animal count and breed for feeding.
 */
namespace Model.BookCodedModel
{
    public class PoultryFeeding : BaseOfflineObject
    {
        public string acHerdCode { get; set; }
        public string acHerdName { get; set; }
        public int anNoOfAnimals { get; set; }
        public string acBreed { get; set; }
    }
}
