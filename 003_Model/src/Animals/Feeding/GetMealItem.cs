namespace Model.Animals.Feeding
{
    /// <summary>
    /// Request that pairs a meal with a group, used to look up what that meal needs for the group.
    /// </summary>
    public class GetMealItem
    {
        /// <summary>
        /// Meal
        /// </summary>
        public string acMeal { get; set; }

        /// <summary>
        /// Group
        /// </summary>
        public string acGmid { get; set; }
    }
}
