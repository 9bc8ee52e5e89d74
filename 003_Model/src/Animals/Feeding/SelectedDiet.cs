/*
 * Pairs a meal code with its foods as MealFood entries.
 */
using System.Collections.Generic;

namespace Model.Animals.Feeding
{
    public class SelectedDiet
    {
        public IEnumerable<MealFood> foodList { get; set; }
        public string acMeal { get; set; }
    }
}
