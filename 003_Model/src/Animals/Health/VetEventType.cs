/*
 * Veterinary event type, identified by code and carrying a display name.
 */
namespace Model.Animals.Health
{
    public class VetEventType : BaseOfflineObject
    {
        public string acCode { get; set; }

        public string acName { get; set; }
    }
}
