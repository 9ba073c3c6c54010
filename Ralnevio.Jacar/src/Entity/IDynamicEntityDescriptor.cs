/*
 * Compiles a Type from a given type and an IDataReader.
 */
using System;
using System.Data;

namespace Ralnevio.Jacar.Entity
{
  public interface IDynamicEntityDescriptor
  {
    Type Compile(Type type, IDataReader reader);
  }
}
