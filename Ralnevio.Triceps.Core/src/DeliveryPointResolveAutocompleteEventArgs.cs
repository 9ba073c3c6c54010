using System;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Arguments of DeliveryPointResolveAutocompleteEventHandler, raised when a delivery point's
    /// autocomplete is to be resolved.
    /// </summary>
    public class DeliveryPointResolveAutocompleteEventArgs : EventArgs
    {
    }
}
