using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Документ изменения баланса контрагента (номер "ИБ-").
	/// </summary>
	[EntityReplication(100)]
	public class BalanceChange : EntityWorkflowBase
	{
		protected BalanceChange()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="BalanceChange"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public BalanceChange(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
