using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Class of contract types; a <see cref="ContractType"/> refers to it through ContractClass.
	/// </summary>
	[EntityDescription("Под заказ")]
	[EntityReplication(0)]
	[EntityCollection(typeof(ContractClassCollection))]
	public class ContractClass : EntityAuditedBase
	{
		protected ContractClass()
		{
		}

		public ContractClass(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
