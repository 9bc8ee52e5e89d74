/*
 * Describes one document header together with its cash lines (moveCash) and item lines
 * (moveItems). Besides the date, receiver and pay method, it holds totals, VAT, discount and
 * fiscal fields. The data annotations state limits that take effect only when something runs
 * validation over the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Model.Documents
{
    public class Move
    {
        /// <summary>
        /// MoveCash and MoveItem carry their own acKey, also capped at 13 characters to match this
        /// one.
        /// </summary>
        public IEnumerable<MoveCash> moveCash { get; set; }
        public IEnumerable<MoveItem> moveItems { get; set; }
        public int anQId { set; get; }
        /// <summary>
        /// Required rejects null and, by default, empty or whitespace text. MaxLength rejects
        /// anything over 13 characters, so a 14-character key fails.
        /// </summary>
        [MaxLength(13)]
        [Required]
        public string acKey { set; get; }

        [MaxLength(4)]
        public string acDocType { set; get; }
        public DateTime? adDate { set; get; }

        [MaxLength(30)]
        public string acReceiver { set; get; }

        public string acPrsn3 { set; get; }
        [MaxLength(3)]
        public string acPayMethod { set; get; }

        public string acDept { set; get; }
        public DateTime? adDateVAT { set; get; }
        /// <summary>
        /// Validation matches the value's text against the pattern: optional sign, digits, then an
        /// optional separator with at most two decimals.
        /// </summary>
        [RegularExpression(@"^[-+]?\d+.?\d{0,2}$", ErrorMessage = "You can have max 2 numbers after dot.")]
        public decimal anForPay { set; get; }

        public decimal anVAT { set; get; }
        /// <summary>
        /// The pattern is matched against the value's text. For example, 12.34 passes but 12.345
        /// fails, because no more than two digits may follow the separator.
        /// </summary>
        [RegularExpression(@"^[-+]?\d+.?\d{0,2}$", ErrorMessage = "You can have max 2 numbers after dot.")]
        public decimal anValue { set; get; }


        public string anClerk { set; get; }
        [MaxLength(30)]
        public string acIssuer { set; get; }

        public decimal anDiscount { set; get; }

        public string acJIR { set; get; }

        public string acZIK { set; get; }

        [MaxLength(20)]
        public string acWorkPlace { set; get; }

        [MaxLength(50)]
        public string acFiscalDevice { set; get; }
        /// <summary>
        /// anFiscalNumber stays null until set, unlike the int anQId, which defaults to 0.
        /// </summary>
        public int? anFiscalNumber { set; get; }
        public string adTimePrint { get; set; }

    }
}
