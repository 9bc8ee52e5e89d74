/*
 * Pairs an ident string with a name, with no checks on either.
 */
namespace Model.General
{
    public class GenericIdentAndName
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
    }
}
