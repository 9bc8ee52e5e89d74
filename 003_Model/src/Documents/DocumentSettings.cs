/*
 * Stores, for an acKey and acDocType, the last document number used, the issuer and the current
 * year as an integer.
 */
using System;

namespace Model.Documents
{
    public class DocumentSettings : BaseOfflineObject
    {
        public string acKey { get; set; }
        public string acDocType { get; set; }
        public int anLastDocumentNumber { get; set; }
        public String acIssuer { get; set; }
        public int anCurrentYear { get; set; }
    }
}
