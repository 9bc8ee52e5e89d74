using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// Represents the results of the TaBookInvoiceCode_BookDataTreatment in applo mobile app
    /// </summary>
    public class InvoiceCodeBooked
    {
        /// <summary>
        /// Represents the table TAPaymentMethod in pantheon. Used in applo mobile app - Animal treatment.
        /// </summary>
        public class PaymentMethod : BaseOfflineObject
        {
            /// <summary>
            /// Payment method code.
            /// </summary>
            public string acPayMethod { get; set; }

            /// <summary>
            /// Payment method name
            /// </summary>
            public string acName { get; set; }

            /// <summary>
            /// Payment method schema.
            /// </summary>
            public string acSetOf { get; set; }
        }

        /// <summary>
        /// List of the payment methods.
        /// </summary>
        public IEnumerable<PaymentMethod> PaymentMethods { get; set; }
    }
}
