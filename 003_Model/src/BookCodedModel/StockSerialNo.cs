/*
 * Gives the stock of one serial number of an ident in a warehouse, together with an acFree text
 * field. It has its own anQId and no base class.
 */
namespace Model.BookCodedModel
{
    public class StockSerialNo
    {
        public int anQId { get; set; }
        public string acIdent { get; set; }
        public string acSerialNo { get; set; }
        public string acFree { get; set; }
        public double anStock { get; set; }
        public string acWarehouse { get; set; }
    }
}
