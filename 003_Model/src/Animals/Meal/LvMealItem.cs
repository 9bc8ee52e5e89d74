/*
 * One item line of a meal, numbered by anNo, with identifier, name, quantity as a double, unit and
 * nutrient type.
 */
namespace Model.Animals.Meal
{
    public class LvMealItem
    {
        public int? anQId { get; set; }
        public string acMeal { get; set; }
        public int anNo { get; set; }
        public string acIdent { get; set; }
        public string acIdentName { get; set; }
        public double anQty { get; set; }
        public string acUm { get; set; }
        public string acNutriType { get; set; }
    }
}
