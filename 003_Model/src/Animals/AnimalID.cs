/*
 * Identifier change for an animal, holding old and new values side by side, with the marking date
 * kept as a string.
 */
namespace Model.Animals
{
    public class AnimalID
    {
        public string acSetOfAnimalType { get; set; }
        public string acAnimal_old { get; set; }
        public string acAnimal_new { get; set; }
        public string adDateMarking { get; set; }
        public string acOrientation { get; set; }
        public string acKey { get; set; }
        public int anNo { get; set; }
    }
}
