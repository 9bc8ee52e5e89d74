using System.ComponentModel.DataAnnotations;

namespace Model.Documents
{
    public class MoveItem
    {        
        /// <summary>
        /// Parent document key, at most 13 characters, the same limit as Move.acKey.
        /// </summary>
        [MaxLength(13)]
        public string acKey { set; get; }
        public int anNo { set; get; }

        /// <summary>
        /// Optional link to a line on another document, by that document's key and line number.
        /// </summary>
        [MaxLength(13)]
        public string acLnkKey { set; get; }
        public int anLnkNo { set; get; }


        /// <summary>
        /// The item ident is capped at 16 characters and its name at 80.
        /// </summary>
        [MaxLength(16)]
        public string acIdent { set; get; }

        [MaxLength(80)]
        public string acName { set; get; }

        public decimal anVAT { set; get; }
        public decimal anQty { set; get; }

        [MaxLength(3)]
        public string acUM { set; get; }
        /// <summary>
        /// Validation allows digits, then an optional separator with at most nine decimals, with no
        /// sign, so the price cannot be negative.
        /// </summary>
        [RegularExpression(@"^\d+.?\d{0,9}$", ErrorMessage="You can have max 9 numbers after dot.")]
        public decimal anPrice { set; get; }
        /// <summary>
        /// VAT code, limited to two characters.
        /// </summary>
        [MaxLength(2)]
        public string acVATCode { set; get; }
        public decimal anRebate { set; get; }

        public int anQId { set; get; }
    }
}
