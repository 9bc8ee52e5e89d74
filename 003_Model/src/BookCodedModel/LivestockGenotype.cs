/*
 * Pairs a genotype code with an integer anNSP value.
 */
namespace Model.BookCodedModel
{
    public class LivestockGenotype : BaseOfflineObject
    {
        public string acCode { set; get; }
        public int anNSP { set; get; }
    }
}
