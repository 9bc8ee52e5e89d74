/*
 * Describes a protection type by a number kept as text, a name and an acIsChemical value, all
 * strings; BookCoded lists these.
 */
namespace Model.BookCodedModel
{
    public class AgricultureProtectionType : BaseOfflineObject
    {
        public string anNo { set; get; }
        public string acName { set; get; }
        public string acIsChemical { set; get; }
    }
}
