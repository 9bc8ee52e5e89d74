/*
 * Holds meals and their item lines as two separate flat lists.
 */
using System.Collections.Generic;

namespace Model.Animals.Meal
{
    public class MealWrapper
    {
        public IEnumerable<Meal> listMeal{ get; set; }
        public IEnumerable<LvMealItem> listMealItem { get; set; }
    }
}
