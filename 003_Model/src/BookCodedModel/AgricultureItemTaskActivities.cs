/*
 * Pairs an agricultural task activity ident with its name as a BaseOfflineObject record.
 */
namespace Model.BookCodedModel
{
    public class AgricultureItemTaskActivities : BaseOfflineObject
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
    }
}
