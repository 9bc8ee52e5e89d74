/*
 * Pairs an arrival document with the fattening group it concerns.
 */
namespace Model.Animals.Fattening
{
    public class FatteningArrival
    {
        public Document document { get; set; }
        public FatteningGroup group { get; set; }
    }
}
