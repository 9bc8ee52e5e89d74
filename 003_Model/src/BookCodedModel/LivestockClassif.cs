/*
 * Names an animal classification code and ties it to an acSetOfItem code.
 */
namespace Model.BookCodedModel
{
    public class LivestockClassif : BaseOfflineObject
    {
        public string acClassif { set; get; }
        public string acName { set; get; }
        public string acSetOfItem { set; get; }
    }
}
