/*
 * Internal sink that resolves a field ordinal and sets field values.
 */
namespace Ralnevio.Jacar.Data.Mapping
{
  internal interface IMapDataReceiver
  {
    int GetOrdinal(string name);
    void SetFieldValue(int i, string name, object entity, object value);
  }
}
