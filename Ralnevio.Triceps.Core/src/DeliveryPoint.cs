/*
 * Callback signature for resolving autocomplete on a delivery point. It receives the point and its
 * event arguments.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public delegate void DeliveryPointResolveAutocompleteEventHandler(DeliveryPoint deliveryPoint,
                                                                      DeliveryPointResolveAutocompleteEventArgs
                                                                          e);
}
