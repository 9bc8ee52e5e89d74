/*
 * Milk control entry for one animal, where adDate, adDateDry and anMilkKG are all strings.
 */
namespace Model.Animals.Milk
{
    public class MilkControl
    {
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public string adDate { get; set; }
        public string adDateDry { get; set; }
        public string anMilkKG { get; set; }
    }
}
