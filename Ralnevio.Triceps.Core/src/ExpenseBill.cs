using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Expense bill ("А-" numbers), a formal document whose lines are ExpenseBillItem.
    /// </summary>
    [EntityReplication(21)]
    [EntityNonParameter]
    public class ExpenseBill : EntityFormalBase
    {
        protected ExpenseBill() { }

        public ExpenseBill(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
    }
}
