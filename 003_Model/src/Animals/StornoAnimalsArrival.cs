/*
 * Each class carries a single movement key, one for arrival and one for elimination.
 */
namespace Model.Animals
{
    public class StornoAnimalsArrival
    {
        public string acMoveKeyArrival { get; set; }
    }

    public class StornoAnimalsElimination
    {
        public string acMoveKeyElim { get; set; }
    }
}
