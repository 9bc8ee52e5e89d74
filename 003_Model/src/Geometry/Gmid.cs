/*
 * Holds a GMID string, its owner and the two strings acIsGMID and acIsKMGMID on a
 * BaseOfflineObject.
 */
namespace Model.Geometry
{
    public class Gmid : BaseOfflineObject
    {
        public string acGMID { get; set; }
        public string acOwner { get; set; }
        public string acIsGMID { get; set; }
        public string acIsKMGMID { get; set; }
    }
}
