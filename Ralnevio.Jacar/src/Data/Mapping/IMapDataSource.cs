//---------------------------------------------------------------------
//
// Core data mapping interfaces
//
//---------------------------------------------------------------------

namespace Ralnevio.Jacar.Data.Mapping
{
  /// <summary>
  /// Mapping source: counts its fields, names them by index, and reads an entity's field by index
  /// or name.
  /// </summary>
  public interface IMapDataSource
  {
    int FieldCount { get; }
    string GetFieldName(int i);
    object GetFieldValue(int i, object entity);
    object GetFieldValue(string name, object entity);
  }
}
