/*
 * A window panel showing exactly one document.
 */
using Ralnevio.Jacar.Windows;

namespace Ralnevio.Jacar.Documents
{
  public interface IDocumentPanel : IPanel
  {
    IDocument Document { get; }
  }
}
