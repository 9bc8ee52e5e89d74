using Model.General;
using System.Collections.Generic;

namespace Model.Wine
{
    /// <summary>
    /// Main object when grapes "Pressing" is going to "Edit" in applo mobile app. Represents all of the data that is sent to applo to have all needed in 1 api call.
    /// </summary>
    public class GrapesDetailsData
    {
        /// <summary>
        /// List of the received grapes.
        /// </summary>
        public IEnumerable<CellarGrapes> receivedGrapes { get; set; }

        /// <summary>
        /// List of the tools.
        /// </summary>
        public IEnumerable<FixedAsset> fixedAssets { get; set; }

        /// <summary>
        /// List of the workers.
        /// </summary>
        public IEnumerable<Worker> workers { get; set; }
    }
}
