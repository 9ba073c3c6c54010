using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Implicit values: PKO is 0 and RKO is 1.
    /// </summary>
    public enum  RetailPaymentType
    {
        PKO, //ПКО - приходный кассовый ордер
        RKO, //РКО - расходный кассовый ордер
    }
}
