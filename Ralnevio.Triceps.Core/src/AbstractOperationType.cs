/*
 * Declares a dictionary-value entity whose attributes set its default display property, soft
 * deletion, journaling, replication and collection type; it adds no members beyond passing the
 * domain to its base.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	[Ralnevio.Jacar.Entity.EntityDefaultProperty("Name")]
	[EntityDescription("СТО")]
	[EntityDictionary("Тип Операции")]
	[Ralnevio.Jacar.Entity.EntityDispositionSoftDelete()]
	[Ralnevio.Jacar.Entity.EntityReplication(50)]
	[Ralnevio.Jacar.Entity.EntityJournal()]
	[Ralnevio.Jacar.Entity.EntityCollection(typeof(AbstractOperationTypeCollection))]
	public class AbstractOperationType : AbstractDictionaryValue
	{
		public AbstractOperationType(Ralnevio.Jacar.Entity.IEntityDomain entityDomain)
			:
			base(entityDomain)
		{
		}
	}
}
