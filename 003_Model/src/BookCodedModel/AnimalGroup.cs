/*
 * Groups animals under a type, a name and an acGmid code, as a BaseOfflineObject record.
 */
namespace Model.BookCodedModel
{
    public class AnimalGroup : BaseOfflineObject
    {
        public string acType { set; get; }
        public string acName { set; get; }
        public string acGmid { set; get; }
    }
}
