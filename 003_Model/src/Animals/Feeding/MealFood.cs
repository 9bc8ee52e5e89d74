/*
 * Describes one food in a meal: its needed quantity, a warehouse code, and FoodWarehouse entries
 * giving the available quantity in each warehouse.
 */
using System.Collections.Generic;

namespace Model.Animals.Feeding
{
    public class MealFood
    {
        public string acIdent { get; set; }
        public string acName { get; set; }
        public double anNeedQty { get; set; }
        public IEnumerable<FoodWarehouse> listFoodWarehouse { get; set; }
        public string acWarehouse { get; set; }
    }
}
