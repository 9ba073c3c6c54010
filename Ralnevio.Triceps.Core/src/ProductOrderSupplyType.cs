/*
 * How a product order is supplied: none, supply, or transport send or receive, numbered 0–3.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ProductOrderSupplyType
    {
        None,
        Supply,
        TransportSend,
        TransportReceive
    }
}
