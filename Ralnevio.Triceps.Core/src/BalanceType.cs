using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Вид баланса, на который влияют документы (IBalanceAffection).
	/// </summary>
	[EntityReplication(1)]
	public class BalanceType : EntityAuditedBase
	{
		protected BalanceType()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="BalanceType"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public BalanceType(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
