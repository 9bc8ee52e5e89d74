/*
 * Ties an acSetOfItem code to a type and a name.
 */
namespace Model.Documents
{
    public class SetItemType : BaseOfflineObject
    {
        public string acSetOfItem { get; set; }
        public string acType { get; set; }
        public string acName { get; set; }
    }
}
