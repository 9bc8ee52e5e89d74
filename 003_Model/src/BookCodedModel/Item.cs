/*
 * Describes an item by ident and name, together with its acClassif, acSetOfItem and acUM codes,
 * all held as text.
 */
namespace Model.BookCodedModel
{
    public class Item : BaseOfflineObject
    {
        public string acIdent { get; set; }
        public string acName { get; set; }
        public string acClassif { get; set; }
        public string acSetOfItem { get; set; }
        public string acUM { get; set; }
    }
}
