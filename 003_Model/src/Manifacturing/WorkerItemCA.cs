/*
 * Ties a worker item to a CA and field, with work-order key and number, area, share affected and
 * realised percentage, all as decimals.
 */
namespace Model.Manifacturing
{
    public class WorkerItemCA
    {
        public int anQId { get; set; }
        public string acWOKey { get; set; }
        public int anWONo { get; set; }
        public string acCA { get; set; }
        public string acField { get; set; }
        public decimal anArea { get; set; }
        public decimal anShareAffected { get; set; }
        public int anWorkerItemQId { get; set; }
        public decimal anRealisedPercentage { get; set; }
    }
}
