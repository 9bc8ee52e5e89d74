/*
 * Records a herd weighing: animal count, quantity, total weight, average weight and breed.
 * anWeightAverage is stored separately and is not derived from anWeight here.
 */
namespace Model.BookCodedModel
{
    public class PoultryWeighing : BaseOfflineObject
    {
        public string acHerdCode { get; set; }
        public string acHerdName { get; set; }
        public int anNoOfAnimals { get; set; }
        public int anQty { get; set; }
        public double anWeight { get; set; }
        public double anWeightAverage { get; set; }
        public string acBreed { get; set; }
    }
}
