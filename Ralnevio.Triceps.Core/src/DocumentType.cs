/*
 * Document kinds. All is 0 and the rest count up implicitly, from Supply at 1 to BankPayment at
 * 16. Inserting a member shifts every value after it.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum DocumentType
    {
        All = 0x0,
        Supply,
        Sale,
        SaleReturn,
        Payment,
        Transport,
        DeliveryRequest,
        Delivery,
        Invoice,
        WayBill,
        WayBillIn,
        ProductOrder,
        ProductOrderSupplierChange,
        ProductOrderClientChange,
        SupplyMarker,
        PaymentRequest,
        BankPayment
    }
}
