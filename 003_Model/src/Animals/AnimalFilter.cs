/*
 * Links one animal to one filter through two integer identifiers.
 */
namespace Model.Animals
{
    public class AnimalFilter
    {
        public int anQIdAnimal { get; set; }
        public int anQIdFilter { get; set; }
    }
}
