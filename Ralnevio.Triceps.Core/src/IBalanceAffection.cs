/*
 * Contract for objects that carry a settable balance type affecting balances.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{

    public interface IBalanceAffection
    {
        BalanceType BalanceType { get; set; }
    }
}
