/*
 * Holds one error row for a work order: key, doc type, function, ident, units, quantities and the
 * message.
 */
namespace Model.Manifacturing
{
    public class WoExError
    {
        public int anSeqNo { get; set; }
        public string acKey { get; set; }
        public string acWODocType { get; set; }
        public string acFunction { get; set; }
        public string acIdent { get; set; }
        public string acUm { get; set; }
        public string acUm1 { get; set; }
        public int? anNo { get; set; }
        public string acSetOfItem { get; set; }
        public decimal? anQty1 { get; set; }
        public decimal? anQty2 { get; set; }
        public decimal? anQty3 { get; set; }
        public decimal? anQty4 { get; set; }
        public byte? anIRounf { get; set; }
        public int? anIris { get; set; }
        public string acError { get; set; }

        /// <summary>
        /// Returns only acError, so logging or string-formatting an instance shows just the
        /// message, and nothing when acError is null.
        /// </summary>
        public override string ToString()
        {
            return acError;
        }
    }
}
