/*
 * Holds a code and name pair and inherits BaseOfflineObject's members.
 */
namespace Model.Animals.Feeding
{
    public class SetItemNutriTypes : BaseOfflineObject
    {
        public string acCode { get; set; }
        public string acName { get; set; }
    }
}
