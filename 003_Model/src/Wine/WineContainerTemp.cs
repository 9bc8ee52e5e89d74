using System;

namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocWineContainerTemp in pantheon. Used in applo mobile app -  work task for temperature. 
    /// </summary>
    public class WineContainerTemp
    {
        /// <summary>
        /// Main pantheon key.
        /// </summary>
        public int anQId { get; set; }

        /// <summary>
        /// Representation of the key in pantheon.
        /// </summary>
        public int anContainerQid { get; set; }

        /// <summary>
        /// Container temperature.
        /// </summary>
        public double anTemp { get; set; }

        /// <summary>
        /// Document date.
        /// </summary>
        public DateTime? adDate { get; set; }
    }
}
