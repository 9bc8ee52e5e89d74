/*
 * Describes an item ident with its classification, name and unit, a decimal retail price and VAT,
 * an int warranty and a VAT code. The due date and serial number are kept as text. anQId is
 * nullable, so it may be unset.
 */
namespace Model.Documents
{
    public class Ident
    {
        public int? anQId { get; set; }
        public string acIdent { get; set; }
        public string acClassif { get; set; }
        public string acSetOfItem { get; set; }
        public string acName { get; set; }
        public decimal anRtPrice { get; set; }
        public string acUm { get; set; }
        public int anWarrenty { get; set; }
        public string acVatCode { get; set; }
        public decimal anVat { get; set; }
        public string acDateDue { get; set; }
        public string acSerialNo { get; set; }
    }
}
