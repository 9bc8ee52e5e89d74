/*
 * Describes a worker by code, name and surname. anUserId is nullable, so a worker may have no user
 * id; acWorkerByUserId is a separate text field.
 */
namespace Model.BookCodedModel
{
    public class Workers : BaseOfflineObject
    {
        public string acWorker { set; get; }
        public string acName { set; get; }
        public string acSurname { set; get; }
        public int? anUserId { set; get; }
        public string acWorkerByUserId { set; get; }
    }
}
