/*
 * Material type dictionary value with no members of its own. Its attributes set journaling,
 * replication, soft delete, the collection type and the dictionary caption.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Тип Материала
	/// </summary>
   	[EntityJournal()]
	[EntityReplication(50)]
    [EntityDefaultProperty("Name")]
    [EntityDispositionSoftDelete()]
	[EntityCollection(typeof(AbstractMaterialTypeCollection))]
    [EntityDictionary("Тип Материала")]
    [EntityDescription("СТО")]
    public class AbstractMaterialType : AbstractDictionaryValue
    {

        public AbstractMaterialType(IEntityDomain entityDomain) : base(entityDomain) { }

	}
}
