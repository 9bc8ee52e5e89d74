/*
 * Names a dashboard panel by key for a given acLangId.
 */
namespace Model.Chart
{
    public class DashPanel
    {
        public string acName { get; set; }
        public string acKey { get; set; }
        public string acLangId { get; set; }
    }
}
