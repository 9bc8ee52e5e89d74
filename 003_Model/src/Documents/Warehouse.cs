/*
 * Holds a warehouse subject code and its acStockInMinus setting as text.
 */
namespace Model.Documents
{
    public class Warehouse :  BaseOfflineObject
    {
        public string acSubject { get; set; }
        public string acStockInMinus { get; set; }
    }
}
