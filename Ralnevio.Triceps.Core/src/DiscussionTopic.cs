using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Discussion topic; its messages (<see cref="DiscussionMessage"/>) refer to it through Topic.
	/// </summary>
	[EntityReplication(32)]
	public class DiscussionTopic : EntityAuditedBase
	{
		protected DiscussionTopic()
		{
		}

		public DiscussionTopic(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
