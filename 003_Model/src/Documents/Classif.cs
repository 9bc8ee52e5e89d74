/*
 * Describes an acClassif code with a name, a unit code and acSetOfItem, as a BaseOfflineObject
 * record.
 */
namespace Model.Documents
{
    public class Classif : BaseOfflineObject
    {
        public string acClassif { get; set; }
        public string acName { get; set; }
        public string acUM { get; set; }
        public string acSetOfItem { get; set; }
    }
}
