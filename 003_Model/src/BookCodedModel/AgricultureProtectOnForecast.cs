/*
 * Names and describes one forecast-based protection entry; BookCoded carries a list of these.
 */
namespace Model.BookCodedModel
{
    public class AgricultureProtectOnForecast : BaseOfflineObject
    {
        public string acName { set; get; }
        public string acDescription { set; get; }
    }
}
