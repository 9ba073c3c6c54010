using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Common base of the typed Triceps entity collections; adds nothing to EntityCollection.
	/// </summary>
	[Serializable]
	public class TricepsEntityCollection : EntityCollection
	{
		public TricepsEntityCollection()
		{
		}

		public TricepsEntityCollection(CollectionState state)
			: base(state)
		{
		}
	}
}
