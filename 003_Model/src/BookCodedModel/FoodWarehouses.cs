/*
 * Gives the available quantity of one ident in one warehouse, held as a double.
 */
namespace Model.BookCodedModel
{
    public class FoodWarehouses : BaseOfflineObject
    {
        public string acIdent { get; set; }
        public string acWarehouse { get; set; }
        public double anAvailQty { get; set; }
    }
}
