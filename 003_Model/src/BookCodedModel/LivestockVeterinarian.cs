/*
 * Lists a veterinarian by integer number, service and name. acVetNameAndService is kept as its own
 * field and is not computed from the other two.
 */
namespace Model.BookCodedModel
{
    public class LivestockVeterinarian : BaseOfflineObject
    {
        public int anVetNo { set; get; }
        public string acVetService { set; get; }
        public string acVetName { set; get; }
        public string acVetNameAndService { set; get; }
    }
}
