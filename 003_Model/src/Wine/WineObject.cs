using System;

namespace Model.Wine
{
    /// <summary>
    /// Simple model object which represents container warehouse. Used to desieralize list in client deleted api call.
    /// </summary>
    public class WineObject
    {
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
        /// Wine type.
        /// </summary>
        public int anWineType { get; set; }

        /// <summary>
        /// Wine type.
        /// </summary>
        public string acWineType { get; set; }

        /// <summary>
        /// Container type.
        /// </summary>
        public string acWineContainerType { get; set; }

        /// <summary>
        /// Container capacity.
        /// </summary>
        public int anWarehouseCapacity { get; set; }

        /// <summary>
        /// Container available capacity.
        /// </summary>
        public int anAvailableCapacity { get; set; }

        /// <summary>
        /// Container warehouse unit of measure.
        /// </summary>
        public string acWarehouseCapacityUM { get; set; }

        /// <summary>
        /// Main pantheon key.
        /// </summary>
        public int anQId { get; set; }

        /// <summary>
        /// Container code. Different usage in different reports but is same as acWineContainerSubject column.
        /// </summary>
        public string acCode { get; set; }

        /// <summary>
        /// Type.
        /// </summary>
        public string acIsDouble { get; set; }

        /// <summary>
        /// Image ID of the container type.
        /// </summary>
        public int anImageID { get; set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Wine color.
        /// </summary>
        public int anWineColor { get; set; }
    }
}
