namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocUsedContainerMaterial in pantheon. Used in applo mobile app - work task for wine "Add" for double type. 
    /// </summary>
    public class UsedContainerMaterial
    {
        /// <summary>
        /// The part of the key for the current work order.
        /// </summary>
        public string acWOKey { get; set; }

        /// <summary>
        /// The item that will be used for the current work order task.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Barell code that will be issued.
        /// </summary>
        public string acIssuer { get; set; }

        /// <summary>
        /// Barell code that will be used for the current work order task.
        /// </summary>
        public string acSubject { get; set; }

        /// <summary>
        /// The barell selected count for current work order task.
        /// </summary>
        public double anQtySel { get; set; }

        /// <summary>
        /// The count of the mass that will use/. In other words dosage.
        /// </summary>
        public double anDosage { get; set; }

        /// <summary>
        /// The unit of measure for dosage.
        /// </summary>
        public string acDosageUM { get; set; }
    
        /// <summary>
        /// The count of the mass that will use/. In other words dosage.
        /// </summary>
        public double anDose { get; set; }
    }
}
