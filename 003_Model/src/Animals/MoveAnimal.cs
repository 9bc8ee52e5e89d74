/*
 * Move of a list of animals from one subject to another. The date anMoveDate is a string, and the
 * animals are one joined string.
 */
namespace Model.Animals
{
    public class MoveAnimal
    {
        public string acSetOfAnimalType { get; set; }
        public string acAnimalsList { get; set; }
        public string anMoveDate { get; set; }
        public string acMovedFromSubject { get; set; }
        public string acMovedToSubject { get; set; }
        public string acMovedToSubjectName { get; set; }
        public string acBreed { get; set; }
        public string acMoveCode { get; set; }
    }
}
