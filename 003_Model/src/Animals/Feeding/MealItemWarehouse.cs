/*
 * Gives one item's available, used and difference quantities in a single warehouse, with a
 * stock-check flag; MealItem holds a sequence of these.
 */
namespace Model.Animals.Feeding
{
    public class MealItemWarehouse
    {
        public string acIdent { get; set; }
        public string acName { get; set; }
        public string acWarehouse { get; set; }
        public double? anAvailQty { get; set; }
        public double? anUsedQty { get; set; }
        public double? anDiffQty { get; set; }
        public string acCheckStock { get; set; }
    }
}
