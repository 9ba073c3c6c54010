/*
 * Lets an object take a field value by name, returning bool.
 */
namespace Ralnevio.Jacar.Data.Mapping
{
  public interface IMapSettable
  {
    bool SetField(string fieldName, object value);
  }
}
