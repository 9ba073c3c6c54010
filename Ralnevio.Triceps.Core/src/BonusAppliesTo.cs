using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Applicability record of bonus templates.
	/// </summary>
	[EntityReplication(100)]
	public class BonusAppliesTo : EntitySecureBase
	{
		protected BonusAppliesTo()
		{
		}

		public BonusAppliesTo(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
