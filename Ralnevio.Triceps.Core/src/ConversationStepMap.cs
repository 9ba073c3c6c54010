using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Map entry of the conversation steps (<see cref="ConversationStep"/>).
	/// </summary>
	[EntityDescription("Административные")]
	[EntityReplication(55)]
	[EntityCollection(typeof(ConversationStepMapCollection))]
	public class ConversationStepMap : EntityAuditedBase
	{
		protected ConversationStepMap()
		{
		}

		public ConversationStepMap(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
