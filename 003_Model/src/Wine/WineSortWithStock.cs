/*
 * Lists a wine sort's ident and name with a serial number.
 */
namespace Model.Wine
{
    public class WineSortWithStock
    {
        public string acIdent { set; get; }
        public string acName { set; get; }
        public string acSerialNo { set; get; }
    }
}
