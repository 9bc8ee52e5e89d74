/*
 * Describes a contract by number, acGmid code and subject; a null start or end date means that
 * date is not set.
 */
using System;

namespace Model.BookCodedModel
{
    public class Contract : BaseOfflineObject
    {
        public string acContractNo { get; set; }
        public string acGmid { get; set; }
        public string acSubject { get; set; }
        public DateTime? adDateStart { get; set; }
        public DateTime? adDateEnd { get; set; }
    }
}
