/*
 * Builds an instance from a data source; the ref flag reports back.
 */
using System;

namespace Ralnevio.Jacar.Data.Mapping
{
  public interface IMapObjectFactory
  {
    object CreateInstance(Type type, IMapDataSource dataMapper, object dataSource, ref bool stopMapping);
  }
}
