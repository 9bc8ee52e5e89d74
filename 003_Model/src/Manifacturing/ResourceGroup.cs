/*
 * Holds a resource group's key, description and set on a BaseOfflineObject.
 */
namespace Model.Manifacturing
{
    public class ResourceGroup : BaseOfflineObject
    {
        public string acDescription { get; set; }
        public string acKey { get; set; }
        public string acSetOfResurs { get; set; }
    }
}
