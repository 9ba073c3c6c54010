/*
 * Dictionary entry for a category of applicability conditions. It has a nested hidden subtype for
 * a category whose value is not available.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Категория условий применимости
    /// </summary>
    [EntityDescription("СТО")]
    [EntityDefaultProperty("Name")]
    [EntityReplication(55)]
    [EntityDictionary("Категория условий применимости")]
    [EntityHiddenType(typeof(FilterTypeND))]
    [EntityDispositionSoftDelete()]
    [EntityCollection(typeof(FilterTypeCollection))] 	
    public class FilterType : AbstractDictionaryValue
    {
        public FilterType(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        internal class FilterTypeND : FilterType, IHiddenEntity
        {
            /// <summary>
            /// Builds an entry that carries the given ID but shows a fixed "not available" name.
            /// </summary>
            public FilterTypeND(IEntityDomain entityDomain, EntityID id) : base(entityDomain)
            {
                ID = id;
                Name = " << Значение не доступно >> ";
            }
        }
    }
}
