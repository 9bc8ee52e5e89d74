/*
 * Names an item type together with its acClassif and acSetOfItem codes.
 */
namespace Model.BookCodedModel
{
    public class ItemType : BaseOfflineObject
    {
        public string acName { set; get; }
        public string acClassif { set; get; }
        public string acSetOfItem { set; get; }
    }
}
