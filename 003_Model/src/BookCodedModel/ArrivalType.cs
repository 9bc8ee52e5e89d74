/*
 * Describes a movement type by code, name, document type and group code; BookCoded exposes these
 * as ListLivestockMovementType.
 */
namespace Model.BookCodedModel
{
    public class ArrivalType : BaseOfflineObject
    {
        public string acCode { get; set; }
        public string acName { get; set; }
        public string acDocType { get; set; }
        public string acGroupCode { get; set; }
    }
}
