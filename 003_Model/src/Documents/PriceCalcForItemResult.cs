/*
 * Holds five double results: nVrniCena, nVrniRabat through nVrniRabat3, and nVrniCenaMP.
 */
namespace Model.Documents
{
    public class PriceCalcForItemResult
    {
        public double nVrniCena { get; set; }
        public double nVrniRabat { get; set; }
        public double nVrniRabat2 { get; set; }
        public double nVrniRabat3 { get; set; }
        public double nVrniCenaMP { get; set; }
    }
}
