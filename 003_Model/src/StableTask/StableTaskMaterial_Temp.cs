/*
 * Describes one material movement for a stable task; the direction is an int and the date is kept
 * as a string, so neither is checked here.
 */
using System;

namespace Model.StableTask
{
    public class StableTaskMaterial_Temp
    {
        public string acGmid { set; get; }
        public int anMaterialDirection { set; get; }
        public string acIdent { set; get; }
        public String adDate { set; get; }
        public string acWarehouse { set; get; }
        public string acNote { set; get; }
        public double anQty { set; get; }
        public string acUM { set; get; }
    }
}
