/*
 * Holds one milking warehouse code as a BaseOfflineObject record.
 */
namespace Model.BookCodedModel
{
    public class MilkWarehouse : BaseOfflineObject
    {
        public string acMilkingWarehouse { set; get; }
    }
}
