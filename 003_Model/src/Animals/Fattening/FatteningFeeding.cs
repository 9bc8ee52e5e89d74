using System.Threading.Tasks;

namespace Model.Animals.Fattening
{
    /// <summary>
    /// One feeding event for a fattening group, carrying a meal, worker hours and the number of
    /// animals fed.
    /// </summary>
    public class FatteningFeeding
    {
        /// <summary>
        /// Public field rather than a property, so code that reflects over or binds only properties
        /// will not see it.
        /// </summary>
        public FatteningGroup fatteningGroup;

        /// <summary>
        /// Event date
        /// </summary>
        public string adEventDate { get; set; }

        /// <summary>
        /// Task
        /// </summary>
        public string acTask { get; set; }

        /// <summary>
        /// Worker
        /// </summary>
        public string acWorker { get; set; }

        /// <summary>
        /// Animal
        /// </summary>
        public string acGmid { get; set; }

        /// <summary>
        /// Group
        /// </summary>
        public string acGroup { get; set; }

        /// <summary>
        /// Meal
        /// </summary>
        public string acMeal { get; set; }

        /// <summary>
        /// Hours
        /// </summary>
        public int anTotalHours { get; set; }

        /// <summary>
        /// Number of animals
        /// </summary>
        public int anNoOfAnimals { get; set; }
        /// <summary>
        /// Quantity fed, held as a double while the animal count is an int.
        /// </summary>
        public double anQty { get; set; }
    }
}
