using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Material line of a work order (<see cref="Assignment"/>); the parts used on it refer to it.
	/// </summary>
	[EntityReplication(399)]
	[EntityDescription("СТО")]
	[EntityNonParameter]
	[EntitySkipRefresh]
	public class AssignmentMaterialUsage : EntitySecureBase
	{
		protected AssignmentMaterialUsage()
		{
		}

		public AssignmentMaterialUsage(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
