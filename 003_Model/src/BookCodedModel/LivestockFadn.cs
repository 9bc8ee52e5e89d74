/*
 * A lookup row with a code, a name and a longer description, listed in BookCoded.
 */
namespace Model.BookCodedModel
{
    public class LivestockFadn : BaseOfflineObject
    {
        public string acCode { set; get; }
        public string acName { set; get; }
        public string acDescription { set; get; }
    }
}
