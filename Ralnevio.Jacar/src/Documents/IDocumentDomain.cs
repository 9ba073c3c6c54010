/*
 * Handles one kind of document: resolves URIs, creates from templates, reloads, saves and deletes,
 * and checks hosts.
 */
using System;

namespace Ralnevio.Jacar.Documents
{
  public interface IDocumentDomain
  {
    string Name { get; }

    IDocumentCollection Resolve(Uri uri, DocumentOpenFlags openFlags);
    
    IDocument Create(Uri uri, IDocumentTemplate template);

    bool IsSupported(string host);

    void Reload(IDocument document);
    void Delete(IDocument document);
    void Save(IDocument document);
  }
}
