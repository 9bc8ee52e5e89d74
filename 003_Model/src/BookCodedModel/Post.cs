/*
 * Pairs an acPost code with its name; BookCoded lists these.
 */
namespace Model.BookCodedModel
{
    public class Post : BaseOfflineObject
    {
        public string acPost { get; set; }
        public string acName { get; set; }

    }
}
