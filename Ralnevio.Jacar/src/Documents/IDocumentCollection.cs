/*
 * Typed binding list of documents; the new members hide the object-typed Insert and indexer, and
 * AddRange appends another collection.
 */
using System.ComponentModel;

namespace Ralnevio.Jacar.Documents
{
  public interface IDocumentCollection : System.ComponentModel.IBindingList
  {
    new void Insert(int index, IDocument value);
    void Remove(IDocument value);
    bool Contains(IDocument value);
    int IndexOf(IDocument value);
    int Add(IDocument value);
    void AddRange(IDocumentCollection values);
    new IDocument this[int index] { get; set; }
  }
}
