/*
 * Describes one acGmid entry with a supplier and a name. isHomeGmid and acIsKmgmid are strings, so
 * any flag value they carry is compared as text.
 */
namespace Model.BookCodedModel
{
    public class LivestockGmid : BaseOfflineObject
    {
        public string acGmid { set; get; }
        public string acSupplier { set; get; }
        public string acName { set; get; }
        public string isHomeGmid { set; get; }
        public string acIsKmgmid { set; get; }
    }
}
