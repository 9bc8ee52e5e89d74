/*
 * Breed record carrying its own code and name plus the code and name of its animal type.
 */
namespace Model.Animals
{
    public class AnimalBreedType : BaseOfflineObject
    {
        public string acCode { get; set; }

        public string acName { get; set; }

        public string acAnimalType { get; set; }

        public string acAnimalTypeName { get; set; }
    }
}
