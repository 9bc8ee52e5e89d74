/*
 * Pairs a code string with a name, with no checks on either.
 */
namespace Model.General
{
    public class GenericNameAndCode
    {
        public string acCode { set; get; }
        public string acName { set; get; }
    }
}
