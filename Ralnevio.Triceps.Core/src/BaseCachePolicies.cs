/*
 * Cache policies: the base returns zero expiration cycles for any entity, and the dictionary
 * policy also reports StrongCache as true.
 */
using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	internal class TricepsEntityCachePolicy : EntityCachePolicy
	{
		public override int ExpirationCycles(IEntity entity)
		{
			return 0;
		}
	}

	internal class TricepsDictionaryCachePolicy : TricepsEntityCachePolicy
	{
		public override bool StrongCache
		{
			get { return true; }
		}
	}
}
