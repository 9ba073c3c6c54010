/*
 * Declares the document service. It mounts domains at base URIs, creates and opens documents
 * through them, maps documents to their panels, and keeps a list of recent documents.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ralnevio.Jacar.Documents
{
  [System.Flags]
  public enum DocumentOpenFlags
  {
    /// <summary>
    /// Default and Writable are both 0, so only ReadOnly is a testable bit; (flags &amp; Writable)
    /// is always 0.
    /// </summary>
    Default   = 0x00,
    Writable  = 0x00,
    ReadOnly  = 0x01
  }

  public delegate IDocument DocumentCreateCallback(IDocumentTemplate template);
  public delegate IDocument DocumentResolveCallback(System.Uri uri, DocumentOpenFlags openFlags);

  public interface IDocumentService
  {
    IDocument Create(string domain);
    IDocument Create(IDocumentTemplate template);

    IDocumentCollection Open(System.Uri uri);
    IDocumentCollection Open(string uri);
    IDocumentCollection Open(System.Uri uri, DocumentOpenFlags flags);

    IDocumentDomain ResolveDomain(System.Uri uri);

    /// <summary>
    /// Each Mount returns an int cookie, which Unmount later takes to remove that mount.
    /// </summary>
    int Mount(System.Uri baseUri, IDocumentDomain domain);
    int Mount(string baseUri, IDocumentDomain domain);
    void Unmount(int cookie);
    IDocumentDomain GetDomain(string name);
    IList Domains { get; }

    void RegisterRecentDocument(IDocumentPanel panel);
    IDocumentPanel GetDocumentPanel(IDocument document);

    /// <summary>
    /// Raised when the recent-documents list changes; SaveRecentDocument persists that list.
    /// </summary>
    event EventHandler RecentDocumentChanged;
    void SaveRecentDocument();

    DocumentCollection RecentDocuments { get; }
  }
}
