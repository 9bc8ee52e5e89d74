/*
 * Maps a variable name to a caption in the language given by acLangId, plus a second caption and a
 * Cyrillic caption.
 */
namespace Model.Chart
{
    public class BookcodedVariableName : BaseOfflineObject
    {
        public string acVarName { get; set; }
        public string acCaption { get; set; }
        public string acCaption2 { get; set; }
        public string acLangId { get; set; }
        public string acCaptionCyrillic { get; set; }
    }
}
