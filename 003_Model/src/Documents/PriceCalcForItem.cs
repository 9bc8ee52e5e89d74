/*
 * Bundles the inputs of a price calculation: subject, price rate, warehouse, ident and a decimal
 * quantity.
 */
namespace Model.Documents
{
    public class PriceCalcForItem
    {
        public string cSubject { get; set; }
        public string cPriceRate { get; set; }
        public string cWarehouse { get; set; }
        public string cIdent { get; set; }
        public decimal nQty { get; set; }
    }
}
