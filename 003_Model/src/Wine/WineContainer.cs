using System.Collections.Generic;

namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocWineContainer in pantheon. Used in applo mobile app - work task for wine "Add".
    /// </summary>
    public class WineContainer
    {
        /// <summary>
        /// Container actual temp.
        /// </summary>
        public double anTemp { get; set; }

        /// <summary>
        /// Main pantheon key.
        /// </summary>
        public int anQID { get; set; }

        /// <summary>
        /// Cellar code.
        /// </summary>
        public string acWineCellarSubject { get; set; }

        /// <summary>
        /// Container code.
        /// </summary>
        public string acWineContainerSubject { get; set; }

        /// <summary>
        /// Container counter no.
        /// </summary>
        public int anNo { get; set; }

        /// <summary>
        /// Container type.
        /// </summary>
        public string acWineContainerType { get; set; }

        /// <summary>
        /// Wine tem code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Wine item name. The containers query selects the item's name and then the container type's name, both
        /// as acName: each value set moves the one before it here and itself goes to acName1.
        /// </summary>
        public string acName { get { return itemName; } set { itemName = acName1; acName1 = value; } }
        private string itemName;

        /// <summary>
        /// Wine item vintage
        /// </summary>
        public int? anVintage { get; set; }

        /// <summary>
        /// Container stock. Quntity.
        /// </summary>
        public int anStock { get; set; }

        /// <summary>
        /// Wine type.
        /// </summary>
        public string acWineType { get; set; }

        /// <summary>
        /// X position in the image that represent the cellar.
        /// </summary>
        public int anDispPosX { get; set; }

        /// <summary>
        /// Y position in the image that represent the cellar.
        /// </summary>
        public int anDispPosY { get; set; }

        /// <summary>
        /// Wine color.
        /// </summary>
        public int anWineColor { get; set; }

        /// <summary>
        /// Wine group ID. Representation of the column in pantheon and it is same as anQId.
        /// </summary>
        public int anGroupId { get; set; }

        /// <summary>
        /// Wine pair ID. Representation of the column in pantheon and it is calculated based on is barell single or double. If is double it is same as anQId otherwise 0.
        /// </summary>
        public int anPairId { get; set; }

        /// <summary>
        /// Group count.
        /// </summary>
        public int anGroupCount { get; set; }

        /// <summary>
        /// If it is double it is represent the part of the mix other barell. 
        /// </summary>
        public string acWineCellarSubjectName { get; set; }

        /// <summary>
        /// If the type is double that is represents if the group/mix or individual barell part. 
        /// </summary>
        public string acBarrelCode { get; set; }

        /// <summary>
        /// Representation of the column in pantheon
        /// </summary>
        public string acWineContainerSubjectName { get; set; }

        /// <summary>
        /// Container capacity.
        /// </summary>
        public int anWarehouseCapacity { get; set; }

        /// <summary>
        /// Container warehouse unit of measure.
        /// </summary>
        public string acWarehouseCapacityUM { get; set; }

        /// <summary>
        /// Container code. Representation of the column in pantheon.
        /// </summary>
        public string acName1 { get; set; }

        /// <summary>
        /// Container type.
        /// </summary>
        public string acType { get; set; }

        /// <summary>
        /// Mark if container barell is single or double.
        /// </summary>
        public string acIsDouble { get; set; }

        /// <summary>
        /// Image ID.
        /// </summary>
        public int anImageID { get; set; }

        /// <summary>
        /// Image ID of the cellar in the image. Reperesnation of the column in pantheon.
        /// </summary>
        public int anDispImageListID { get; set; }

        /// <summary>
        /// Image ID representation of the column in pantheon.
        /// </summary>
        public int anDispImageID { get; set; }
        /// <summary>
        /// Representation of the column in pantheon.
        /// </summary>
        public int anDispFillStart { get; set; }
        /// <summary>
        /// Representation of the column in pantheon.
        /// </summary>
        public int anDispFillEnd { get; set; }
        /// <summary>
        /// Representation of the column in pantheon.
        /// </summary>
        public int anDispTag { get; set; }
        /// <summary>
        /// The percentage of the fileld container.
        /// </summary>
        public int anDispPercentage { get; set; }

        /// <summary>
        /// Serial number of the container.
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Module 1 = Wine and 2 = Spirits.
        /// </summary>
        public string acModule { get; set; }

        /// <summary>
        /// Container capacity.
        /// </summary>
        public double anCapacity { get; set; }

        /// <summary>
        /// Container capacity unit of measure.
        /// </summary>
        public string acCapacityUM { get; set; }

        /// <summary>
        /// Container active documents.
        /// </summary>
        public IEnumerable<WineContainerDocument> Documents { get; set; }
    }
}
