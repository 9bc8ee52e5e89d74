/*
 * Pairs a unit of measure code, acUM, with its name.
 */
namespace Model.Documents
{
    public class UnitMeasures : BaseOfflineObject
    {
        public string acUM { get; set; }
        public string acName { get; set; }
    }
}
