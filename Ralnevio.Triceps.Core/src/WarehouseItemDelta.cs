using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Изменение складского остатка (WarehouseItem).
	/// </summary>
	[EntityReplication(290)]
	public class WarehouseItemDelta : EntitySecureBase
	{
		protected WarehouseItemDelta()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseItemDelta"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseItemDelta(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
