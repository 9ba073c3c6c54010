using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Изменение складского резерва.
	/// </summary>
	[EntityReplication(290)]
	public class WarehouseReserveDelta : EntitySecureBase
	{
		protected WarehouseReserveDelta()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseReserveDelta"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseReserveDelta(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
