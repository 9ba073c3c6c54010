/*
 * Audited discussion category entity with no members beyond its constructors; the public one
 * attaches it to an entity domain.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Category of discussion topics.
	/// </summary>
	[EntityReplication(31)]
	[EntityCollection(typeof(DiscussionCategoryCollection))]
	public class DiscussionCategory : EntityAuditedBase
	{
		protected DiscussionCategory()
		{
		}

		public DiscussionCategory(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
