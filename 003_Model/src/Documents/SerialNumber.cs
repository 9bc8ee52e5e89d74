/*
 * Wraps a single serial number string.
 */
namespace Model.Documents
{
    public class SerialNumber
    {
        public string acSerialNo { get; set; }
    }
}
