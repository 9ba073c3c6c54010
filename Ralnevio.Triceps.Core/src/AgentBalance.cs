using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Баланс контрагента по виду баланса (BalanceType).
	/// </summary>
	[EntityReplication(101)]
	public class AgentBalance : EntitySecureBase
	{
		protected AgentBalance()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="AgentBalance"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public AgentBalance(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
