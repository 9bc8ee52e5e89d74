/*
 * Pairs an orientation code with its display name.
 */
namespace Model.Agriculture
{
    public class CycleCAOrientation
    {
        public string acOrientation { get; set; }//NP.068
        public string acName { get; set; }
    }
}
