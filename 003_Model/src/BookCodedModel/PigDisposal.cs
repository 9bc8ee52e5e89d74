/*
 * Describes a disposal for one serial number and herd: the breed, the animal count and quantity as
 * ints, and the total weight as a double.
 */
namespace Model.BookCodedModel
{
    public class PigDisposal : BaseOfflineObject
    {
        public string acSerialNo { get; set; }
        public string acHerdCode { get; set; }
        public string acHerdName { get; set; }
        public string acBreed { get; set; }
        public int anNoOfAnimals { get; set; }
        public int anQty { get; set; }
        public double anWeight { get; set; }
    }
}
