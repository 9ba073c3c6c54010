/*
 * Entity source that also exposes an EntityCache.
 */
using System.Data.Common;

namespace Ralnevio.Jacar.Entity
{
  public interface IEntityCachedSource : IEntitySource
  {
    EntityCache Cache { get; }
  }
}
