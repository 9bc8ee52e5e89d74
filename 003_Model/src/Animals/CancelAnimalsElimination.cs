/*
 * Cancellation of an elimination, where the animal count is text sent alongside the list of
 * animals.
 */
namespace Model.Animals
{
    public class CancelAnimalsElimination
    {
        public string acKey { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string anAnimalCount { get; set; }
        public string acAnimalList { get; set; }
    }
}
