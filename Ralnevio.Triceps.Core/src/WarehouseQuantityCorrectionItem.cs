using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Строка документа корректировки складских остатков (WarehouseQuantityCorrection).
	/// </summary>
	[EntityReplication(400)]
	public class WarehouseQuantityCorrectionItem : EntitySecureBase
	{
		protected WarehouseQuantityCorrectionItem()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseQuantityCorrectionItem"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseQuantityCorrectionItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
