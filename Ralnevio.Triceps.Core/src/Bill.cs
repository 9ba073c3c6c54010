using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Bill; kept only as a type: EntityDomainTriceps.GetBill returns null and ListBillItems an
    /// empty collection, and it has no entity source.
    /// </summary>
    public class Bill : EntityAuditedBase
    {
        protected Bill() { }

        public Bill(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
    }
}
