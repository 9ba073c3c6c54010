/*
 * Declares a dictionary-value entity that adds nothing beyond a constructor. All of its entity
 * metadata is carried by the class attributes.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Ralnevio.Utils;
using Ralnevio.Jacar;
using Elvezo.Collections;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	#region class AbstractServiceType
	[EntityCollection(typeof(AbstractServiceTypeCollection))]
	[EntityDescription("СТО")]
	[EntityReplication(50)]
	[EntityDictionary("Тип Услуги")]
	[EntityDefaultProperty("Name")]
	[EntityDispositionSoftDeleteAttribute]
	[EntityJournalAttribute()]
	public class AbstractServiceType : AbstractDictionaryValue
	{

		#region Constructors
		/// <summary>
		/// Hands the domain to AbstractDictionaryValue and sets no state of its own.
		/// </summary>
		public AbstractServiceType (IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion
	}
	#endregion

}
