/*
 * Holds a single meal identifier, acMeal, as a BaseOfflineObject record.
 */
namespace Model.BookCodedModel
{
    public class Meals : BaseOfflineObject
    {
        public string acMeal { set; get; }
    }
}
