/*
 * Holds a type and name pair, which BookCoded reuses for several distinct lookup lists.
 */
namespace Model.BookCodedModel
{
    public class GenericBookCoded : BaseOfflineObject
    {
        public string acType { get; set; }
        public string acName { get; set; }
    }
}
