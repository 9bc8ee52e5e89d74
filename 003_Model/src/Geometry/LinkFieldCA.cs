/*
 * Links one field-detail id to one CA id; GeometryWrapper carries lists of these.
 */
namespace Model.Geometry
{
    public class LinkFieldCA : BaseOfflineObject
    {
        public int anQIdFieldDetail { get; set; }
        public int anQIdCA { get; set; }
    }
}
