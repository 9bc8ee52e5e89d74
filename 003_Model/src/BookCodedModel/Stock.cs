/*
 * Gives the stock quantity and value of one ident in one warehouse. It carries its own anQId and
 * has no base class.
 */
namespace Model.BookCodedModel
{
    public class Stock
    {
        public int anQId { get; set; }
        public string acWarehouse { get; set; }
        public string acIdent { get; set; }
        public double anStock { get; set; }
        public double anValue { get; set; }
    }
}
