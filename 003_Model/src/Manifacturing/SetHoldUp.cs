/*
 * Holds a key and name pair on a BaseOfflineObject.
 */
namespace Model.Manifacturing
{
    public class SetHoldUp : BaseOfflineObject
    {
        public string acKey { get; set; }
        public string acName { get; set; }

    }
}
