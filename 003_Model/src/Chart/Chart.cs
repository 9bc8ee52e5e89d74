/*
 * Describes one chart by key, type, title and item description. Its data is held in acData as a
 * single string, and acFilterField names the filter field.
 */
namespace Model.Chart
{
    public class Chart : BaseOfflineObject
    {
        public string acKey { get; set; }
        public string acType { get; set; }
        public string acData { get; set; }
        public string acItemDesc { get; set; }
        public string acTitle { get; set; }
        public string acFilterField { get; set; }
    }
}
