/*
 * Pairs the integer anWineType with the text acWineType.
 */
namespace Model.BookCodedModel
{
    public class WineType : BaseOfflineObject
    {
        public int anWineType { set; get; }
        public string acWineType { set; get; }
    }
}
