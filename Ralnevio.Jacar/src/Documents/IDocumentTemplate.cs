/*
 * Names the target domain and carries string properties for creation.
 */
namespace Ralnevio.Jacar.Documents
{
  public interface IDocumentTemplate
  {
    string Domain { get; }
    Elvezo.Collections.StringValueDictionary Properties { get; }
  }
}
