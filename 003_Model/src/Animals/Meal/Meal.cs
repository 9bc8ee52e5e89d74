/*
 * Meal header with animal type and breed codes beside their names. Both this class and LvMealItem
 * carry acMeal.
 */
namespace Model.Animals.Meal
{
    public class Meal
    {
        public int? anQId { get; set; }
        public string acMeal { get; set; }
        public string acMealName { get; set; }
        public string acAnimalType { get; set; }
        public string acAnimalTypeName { get; set; }

        public string acAbout { get; set; }
        public string acAnimalBreedName { get; set; }
        public string acAnimalBreed { get; set; }

        public string acStatus { get; set; }
        public double? anAvarageAnimalMass { get; set; }
    }
}
