/*
 * Describes child line anNo of an ident: the child ident, its quantity, unit, note, name and type.
 */
namespace Model.Documents
{
    public class SetProdSt : BaseOfflineObject
    {
        public string acIdent { get; set; }
        public int anNo { get; set; }
        public string acIdentChild { get; set; }
        public double anQty { get; set; }
        public string acUM { get; set; }
        public string acNote { get; set; }
        public string acName { get; set; }
        public string acType { get; set; }
    }
}
