/*
 * Declares ProcedureStatusObject, a public class that has no members.
 */
namespace BraroTra.Dapper
{
    public class ProcedureStatusObject
    {
    }
}
