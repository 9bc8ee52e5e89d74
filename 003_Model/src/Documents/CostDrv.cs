/*
 * Pairs an acCostDrv code with its name; BookCoded lists these as cost centers.
 */
namespace Model.Documents
{
    public class CostDrv : BaseOfflineObject
    {
        public string acCostDrv { get; set; }
        public string acName { get; set; }
    }
}
