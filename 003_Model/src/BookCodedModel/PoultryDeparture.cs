/*
 * Describes a departure from one herd: animal count, quantity, total weight, price and breed.
 */
namespace Model.BookCodedModel
{
    public class PoultryDeparture : BaseOfflineObject
    {
        public string acHerdCode { get; set; }
        public string acHerdName { get; set; }
        public int anNoOfAnimals { get; set; }
        public int anQty { get; set; }
        public double anWeight { get; set; }
        public double anPrice { get; set; }
        public string acBreed { get; set; }
    }
}
