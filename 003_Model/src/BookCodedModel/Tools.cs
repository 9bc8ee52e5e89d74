/*
 * Lists a tool by name and acInventNum, with acIsWorkEquip kept as text.
 */
namespace Model.BookCodedModel
{
    public class Tools : BaseOfflineObject
    {
        public string acName { get; set; }
        public string acInventNum { get; set; }
        public string acIsWorkEquip { get; set; }
    }
}
