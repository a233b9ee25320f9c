/*
 * Carries an invoice's status only; InvoiceStatus members travel by their names, so renaming one
 * changes the wire format.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Invoice
    {
        [DataMember]
        public InvoiceStatus Status { get; set; }
    }

    [DataContract]
    public enum InvoiceStatus
    {
        [EnumMember]
        Unpaid,

        [EnumMember]
        Paid,

        [EnumMember]
        Exempt
    }
}
