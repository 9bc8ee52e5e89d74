/*
 * Names a treated herd by code and name, with its animal count.
 */
namespace Model.BookCodedModel
{
    public class PoultryTreatment : BaseOfflineObject
    {
        public string acHerdCode { get; set; }
        public string acHerdName { get; set; }
        public int anNoOfAnimals { get; set; }
    }
}
