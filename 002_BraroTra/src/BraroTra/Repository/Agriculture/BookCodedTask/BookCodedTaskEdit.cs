/*
 * Declares BookCodedTaskEdit, a public class that has no members.
 */
namespace BraroTra.Repository.Agriculture.BookCodedTask
{
    public class BookCodedTaskEdit
    {
    }
}
