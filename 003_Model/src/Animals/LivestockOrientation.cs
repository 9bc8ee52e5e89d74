/*
 * Orientation type and name, with one string field for each animal kind: cattle, small cattle,
 * equine and pigs.
 */
namespace Model.Animals
{
    public class LivestockOrientation : BaseOfflineObject
    {
        public string acType { get; set; }
        public string acName { get; set; }
        public string acCattle { get; set; }
        public string acSmallCattle { get; set; }
        public string acEquine { get; set; }
        public string acPigs { get; set; }
    }
}
