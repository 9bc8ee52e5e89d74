/*
 * Compares one meal item's needed quantity with the stock in its warehouse and across all
 * warehouses, holds a difference and a stock-check flag, and breaks the stock down through
 * MealItemWarehouse entries; every quantity is nullable, so any of them may be absent.
 */
using System.Collections.Generic;

namespace Model.Animals.Feeding
{
    public class MealItem
    {
        public string acIdent { get; set; }
        public string acName { get; set; }
        public string acWarehouse { get; set; }
        public double? anNeedQty { get; set; }
        public double? anAvailOnWHQty { get; set; }
        public double? anAvailTotalWHQty { get; set; }
        public double? anDiffQty { get; set; }
        public string acType { get; set; }
        public string acCheckStock { get; set; }
        public IEnumerable<MealItemWarehouse> mealItemsWarehouses { get; set; }
    }
}
