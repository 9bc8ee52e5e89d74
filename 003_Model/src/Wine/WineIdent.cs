namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocIdent in pantheon. Used in applo mobile app -  work task for wine "Add, Edit and Right Click Edit" when is task Bottling. 
    /// </summary>
    public class WineIdent
    {
        /// <summary>
        /// Main pantheon key.
        /// </summary>
        public int anQId { get; set; }

        /// <summary>
        /// Identificator counter number.
        /// </summary>
        public int anNo { get; set; }

        /// <summary>
        /// Identificator caption.
        /// </summary>
        public string acCaption { get; set; }
        
        /// <summary>
        /// Identificator description.
        /// </summary>
        public string acDescr { get; set; }

        /// <summary>
        /// The caption as api/wine/ident selects it.
        /// </summary>
        public string Column1 { set { acCaption = value; } }

        /// <summary>
        /// The description as api/wine/ident selects it.
        /// </summary>
        public string Column2 { set { acDescr = value; } }

        /// <summary>
        /// Help context.
        /// </summary>
        public int anHelpContext { get; set; }
    }
}
