/*
 * A document panel that can edit, save, and track whether it is modified.
 */
namespace Ralnevio.Jacar.Documents
{
  public interface IEditableDocumentPanel : IDocumentPanel
  {
    bool Save(bool restoreState);
    bool EditDocument();
    bool Modified { get; set; }
  }
}
