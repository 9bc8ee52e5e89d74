/*
 * Links a resource id to a CA id, with planned and actual areas; both ids and both areas may be
 * null.
 */
namespace Model.Manifacturing
{
    public class WoExItemResourcesCA
    {
        public int? anQIdRes { get; set; }
        public int? anQIdCA { get; set; }
        public decimal? anPlanArea { get; set; }
        public decimal? anArea { get; set; }
        public int anQId { get; set; }
    }
}
