using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Configuration role; its parameters are ConfigurationParameter records and users receive it through UserConfigurationRole.
	/// </summary>
	[EntityReplication(1)]
	[EntityDescription("Административные")]
	public class ConfigurationRole : EntityAuditedBase
	{
		protected ConfigurationRole()
		{
		}

		public ConfigurationRole(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
