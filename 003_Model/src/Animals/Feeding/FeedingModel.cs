/*
 * Bundles one feeding entry: the chosen diet, the selected animals, the workers and tools with
 * their date and operation, and the number of meals per day.
 */
using System.Collections.Generic;

namespace Model.Animals.Feeding
{
    public class FeedingModel
    {
        public SelectedDiet tempSelectedDiet { get; set; }
        public IEnumerable<SelectedLivestock> selectedAnimals { get; set; }
        public FeedingResources feedingResources { get; set; }
        public string acGmid { get; set; }
        public int anNoOfMealsPerDay { get; set; }
    }

    public class FeedingResources
    {
        /// <summary>
        /// The date is kept as a string, and workers come from Model.General, written out in full
        /// here.
        /// </summary>
        public string adDate { get; set; }
        public IEnumerable<Model.General.Worker> feedingWorkerArrayList { get; set; }
        public IEnumerable<Tool> feedingToolArrayList { get; set; }
        public string acOperation { get; set; }

    }
}
