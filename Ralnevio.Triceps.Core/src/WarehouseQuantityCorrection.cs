using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Документ корректировки складских остатков (номер "КС-"); строки — WarehouseQuantityCorrectionItem.
	/// </summary>
	[EntityReplication(13)]
	public class WarehouseQuantityCorrection : EntityWorkflowBase
	{
		protected WarehouseQuantityCorrection()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseQuantityCorrection"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseQuantityCorrection(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
