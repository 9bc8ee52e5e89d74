/*
 * Gives the needed quantity of one food code within the meal named by acMeal, the same field that
 * Meals carries.
 */
namespace Model.BookCodedModel
{
    public class MealFoods : BaseOfflineObject
    {
        public string acMeal { set; get; }
        public string acCode { set; get; }
        public string acName { set; get; }
        public double anNeedQty { set; get; }
    }
}
