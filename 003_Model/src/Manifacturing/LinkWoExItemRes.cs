/*
 * Links a parent resource id to a child resource id; WoExItemWrapper reads these links to find
 * children.
 */
namespace Model.Manifacturing
{
    public class LinkWoExItemRes : BaseOfflineObject
    {
        public int anQIdParentRes { get; set; }
        public int anQIdChildRes { get; set; }
    }
}
