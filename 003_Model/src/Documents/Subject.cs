/*
 * Describes a subject by code, two name fields, address, post and country. acSupplier and acBuyer
 * are both kept as text.
 */
namespace Model.Documents
{
    public class Subject
    {
        public string acSubject { get; set; }
        public string acName2 { get; set; }
        public string acName3 { get; set; }
        public string acAddress { get; set; }
        public string acPost { get; set; }
        public string acCountry { get; set; }
        public string acSupplier { get; set; }
        public string acBuyer { get; set; }
    }
}
