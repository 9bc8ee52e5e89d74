/*
 * Describes a stable task item by ident and name, with its acSetOfItem and acClassif codes.
 */
namespace Model.BookCodedModel
{
    public class StableTask : BaseOfflineObject
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
        public string acSetOfItem { set; get; }
        public string acClassif { set; get; }
    }
}
