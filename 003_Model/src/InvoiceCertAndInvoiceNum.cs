namespace Model
{
    /// <summary>
    /// Represents result of the TAAnimalDocument_GetMaxInvCertCodeKey procedure. Used in applo Mobile where is need to generate new certificate or invoice number.
    /// </summary>
    public class InvoiceCertAndInvoiceNum
    {
        /// <summary>
        /// The key with which we perform insemination.
        /// </summary>
        public string max_key_insemination { get; set; }
        /// <summary>
        /// insemination certificate number.
        /// </summary>
        public string max_cert_num { get; set; }
        /// <summary>
        /// The key with which we perform treatment.
        /// </summary>
        public string max_key_treatment { get; set; }
    }
}
