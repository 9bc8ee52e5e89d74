/*
 * Holds one warehouse subject code as a BaseOfflineObject record.
 */
namespace Model.BookCodedModel
{
    public class StableWarehouse : BaseOfflineObject
    {
        public string acSubject { get; set; }
    }
}
