/*
 * Names one scale entry with its id, set and name.
 */
namespace Model.Wine
{
    public class WineScale
    {
        public int anQId { get; set; }
        public string acSetOfWineScale { get; set; }
        public string acName { get; set; }
    }
}
