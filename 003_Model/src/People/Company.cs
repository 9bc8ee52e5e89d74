/*
 * Holds the acOurCompany string, two text strings A and B, and the primary currency on a
 * BaseOfflineObject.
 */
namespace Model.People
{
    public class Company : BaseOfflineObject
    {
        public string acOurCompany { get; set; }
        public string acCompanyPrtTextA { get; set; }
        public string acCompanyPrtTextB { get; set; }
        public string acPrimCurrency { get; set; }
    }
}
