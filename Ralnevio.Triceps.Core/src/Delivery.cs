using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Delivery document ("Г-" numbers): a trip that carries delivery requests (DeliveryItem)
	/// along its delivery points.
	/// </summary>
	[EntityReplication(200)]
	public class Delivery : EntityWorkflowBase
	{
		protected Delivery()
		{
		}

		public Delivery(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
