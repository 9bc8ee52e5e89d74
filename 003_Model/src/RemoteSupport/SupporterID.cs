/*
 * Wraps the single user code string islUsrCode.
 */
namespace Model.RemoteSupport
{
    public class SupporterID
    {
        public string islUsrCode { get; set; }
    }
}
