/*
 * Records an available quantity for one warehouse; MealFood lists these per food.
 */
namespace Model.Animals.Feeding
{
    public class FoodWarehouse
    {
        public string acWarehouse { get; set; }
        public double anAvailQty { get; set; }

    }
}
