/*
 * Register entry tying a sire semen ID to an animal and a name, with the active flag kept as a
 * string.
 */
namespace Model.Animals
{
    public class BullRegister : BaseOfflineObject
    {
        public string acSireSemenID { get; set; }
        public string acAnimal { get; set; }
        public string acName { get; set; }
        public string acIsActive { get; set; }
    }
}
