/*
 * Pairs a table name with a script string, both plain settable properties.
 */
namespace Model
{
    /// <summary>
    /// Represents table
    /// </summary>
    public class TempTableObjectWithScript
    {
        public string Table_Name { get; set; }
        public string Script { get; set; }
    }
}
