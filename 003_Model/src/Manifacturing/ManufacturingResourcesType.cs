/*
 * Describes a resource type: id, set, name and the group string it belongs to.
 */
namespace Model.Manifacturing
{
    public class ManufacturingResourcesType
    {
        public int anQId { get; set; }
        public string acSetOfResurs { get; set; }
        public string acName { get; set; }
        public string acResursTypeGroup { get; set; }
    }
}
