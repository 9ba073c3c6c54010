/*
 * Exposes the members a generated mapping object created.
 */
namespace Ralnevio.Jacar.Data.Mapping
{
  public interface IMapGenerated
  {
    object[] GetCreatedMembers();
  }
}
