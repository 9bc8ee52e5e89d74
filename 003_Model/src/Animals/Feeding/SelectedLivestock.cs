/*
 * Holds an animal value together with its animal type code.
 */
namespace Model.Animals.Feeding
{
    public class SelectedLivestock
    {
        public string acAnimal { get; set; }

        public string acSetOfAnimalType { get; set; }
    }
}
