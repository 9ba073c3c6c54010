using System;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Documents.Actions;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Documents
{
  /// <summary>
  /// A document opened from a domain, with its edit state, actions and panels.
  /// </summary>
  public interface IDocument : Elvezo.ComponentModel.IBindingObject
  {
    IDocumentDomain Domain { get; }

    string Title { get; }
    /// <summary>
    /// The address the document was resolved from in its domain.
    /// </summary>
    Uri Uri { get; }

    object[] GetCustomAttributes(bool inherit);
    object[] GetCustomAttributes(Type attributeType, bool inherit);

    IDocumentCollection GetRelatedDocuments();
    /// <summary>
    /// relations is a flag set, so several relation kinds can be asked for in one call.
    /// </summary>
    IDocumentCollection GetRelatedDocuments(DocumentRelations relations);
    IDocumentCollection GetRelatedDocuments(object filter);

    void Save();
    void CancelEdit();
    /// <summary>
    /// Returns false when the document could not be put in edit mode.
    /// </summary>
    bool Edit();
    void Reload();
    /// <summary>
    /// Returns false when the document was not deleted.
    /// </summary>
    bool Delete();

    /// <summary>
    /// Builds a new document from this one.
    /// </summary>
    IDocument CreateCopy();

    bool IsNew { get; }
    bool IsModified { get; }
    bool IsDeleted { get; }

    bool CanEdit();
    bool CanDelete();

    /// <summary>
    /// Actions of the document, including those added by registered providers.
    /// </summary>
    ActionsCollection Actions { get; }

    void RegisterActionsProvider(IActionsProvider provider);
    void UnregisterActionsProvider(IActionsProvider provider);

    /// <summary>
    /// style picks how the panel presents the document, for example edit or preview.
    /// </summary>
    IDocumentPanel CreatePanel(Type windowType, DocumentViewStyle style);

    /// <summary>
    /// Adds the entity to the collection of this document.
    /// </summary>
    void AddElementToEntityCollection(EntityCollection collection, IEntity entity);

      /// <summary>
      /// När en collection skall återläsas så kan det hända att objekt som tas bort från samlingen har ändrats eller raderats från tidigare.
      /// Returnera därför en sparad version av entity med obj.Version = entity.Version.
      ///  
      /// Ändra inte i detta objekt! Det enda syftet är att eventuell identifiering och borttagning från samlingen ska fungera
      /// med den givna entityn som togs bort.
      /// </summary>
      /// <param name="entity"></param>
      /// <returns></returns>
    IEntity RestoringGetSavedEntity(IEntity entity);

    /// <summary>
    /// Metoden används för att manipulera information som inte finns i det dokument som har laddats.
    /// </summary>
    /// <param name="target"></param>
    void RestoringRemoveEntityFromCollection(IEntity target);
  }
}
