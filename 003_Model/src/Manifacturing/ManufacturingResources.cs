/*
 * Describes a resource with key, name, type, set, shift count and whole hours per shift, plus a
 * separate maximum of hours per shift.
 */
namespace Model.Manifacturing
{
    public class ManufacturingResources
    {
        public int anQId { get; set; }
        public string acKey { get; set; }
        public string acName { get; set; }
        public string acType { get; set; }
        public int anNoOfShifts { get; set; }
        public int anHourPerShift { get; set; }
        public string acSetOfResurs { get; set; }
        public int anMaxHourPerShift { set; get; }
    }
}
