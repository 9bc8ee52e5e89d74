/*
 * Pairs a country name with its ISO code as a lookup record.
 */
namespace Model.BookCodedModel
{
    public class Country : BaseOfflineObject
    {
        public string acCountry { get; set; }
        public string acISOCode { get; set; }
    }
}
