using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Common base of the collections of formal document items (expense bill, invoice and waybill
	/// lines).
	/// </summary>
	[Serializable]
	public class FormalItemCollection : EntityCollection
	{
		public FormalItemCollection()
		{
		}

		public FormalItemCollection(CollectionState state)
			: base(state)
		{
		}
	}
}
