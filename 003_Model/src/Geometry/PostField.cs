/*
 * Holds the values posted for a field; anQId may be null, and anArea is a double.
 */
namespace Model.Geometry
{
    public class PostField
    {
        public int? anQId { get; set; }
        public string acField { get; set; }
        public string acName { get; set; }
        public double anArea { get; set; }
        public string acActive { get; set; }
        public string acSetOfUse { get; set; }
    }
}
