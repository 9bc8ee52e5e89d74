/*
 * Describes a medicine by ident, name and acUM unit code.
 */
namespace Model.BookCodedModel
{
    public class LivestockMedicine : BaseOfflineObject
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
        public string acUM { set; get; }
    }
}
