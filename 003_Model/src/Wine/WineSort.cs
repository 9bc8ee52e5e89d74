/*
 * Describes a wine sort item with ident, name, unit and module, and int codes for wine type and
 * color.
 */
namespace Model.Wine
{
    public class WineSort : BaseOfflineObject
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
        public string acUM { set; get; }
        public string acModule { set; get; }
        public int anWineType { set; get; }
        public int anColor { set; get; }
    }
}
