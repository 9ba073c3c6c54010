/*
 * Holds a document's domain, raises PropertyChanged, and builds its action list from the
 * registered providers. Registering or unregistering a provider rebuilds the list at once and
 * announces "Actions"; if neither has happened, the list is built on the first read of Actions.
 * Providers are asked with the document's runtime type, so a derived document gets the actions
 * meant for its own class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ralnevio.Jacar.Documents.Actions;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Documents
{
	/// <summary>
	/// Base of a document: its domain, its change notification and the actions its providers
	/// offer. What a document holds, and how it is edited, saved and shown, is the derived class's.
	/// </summary>
	public abstract class DocumentBase : IDocument
	{
		private readonly IDocumentDomain _domain;
		/// <summary>
		/// Registered providers in registration order, without duplicates; their actions are
		/// concatenated in this order.
		/// </summary>
		private readonly ArrayList _actionsProviders = new ArrayList();
		/// <summary>
		/// Null until the first build; UpdateActions replaces it whole instead of changing it in
		/// place.
		/// </summary>
		private ActionsCollection _actions;

		public event PropertyChangedEventHandler PropertyChanged;

		protected DocumentBase(IDocumentDomain domain)
		{
			_domain = domain;
		}

		public IDocumentDomain Domain
		{
			get { return _domain; }
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The local copy keeps the null check and the call on the same delegate, even if a
			// subscriber is removed between them.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, e);
		}

		#region Actions

		/// <summary>
		/// The actions of every registered provider for this document's type.
		/// </summary>
		public ActionsCollection Actions
		{
			get
			{
				if (_actions == null) UpdateActions();
				return _actions;
			}
		}

		public void RegisterActionsProvider(IActionsProvider provider)
		{
			if (provider == null) throw new ArgumentNullException("provider");
			// A provider that is already registered is ignored and causes no rebuild and no event.
			if (_actionsProviders.Contains(provider)) return;
			_actionsProviders.Add(provider);
			UpdateActions();
		}

		public void UnregisterActionsProvider(IActionsProvider provider)
		{
			// An unknown or null provider is simply not found, yet the list is still rebuilt and
			// the event raised.
			_actionsProviders.Remove(provider);
			UpdateActions();
		}

		/// <summary>
		/// Asks the providers again, since the actions they offer can follow the document's state.
		/// </summary>
		protected void UpdateActions()
		{
			ActionsCollection actions = new ActionsCollection();
			foreach (IActionsProvider provider in _actionsProviders)
			{
				ActionsCollection provided = provider.GetActions(GetType());
				// A provider that returns null adds nothing; the other providers' actions are
				// still kept.
				if (provided != null) actions.AddRange(provided);
			}
			// Code that kept the previous collection goes on seeing the old actions.
			_actions = actions;
			OnPropertyChanged(new PropertyChangedEventArgs("Actions"));
		}

		#endregion

		public object[] GetCustomAttributes(bool inherit)
		{
			// Reads the attributes of the concrete document class, so attributes declared on a
			// derived document are found.
			return GetType().GetCustomAttributes(inherit);
		}

		public object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return GetType().GetCustomAttributes(attributeType, inherit);
		}

		public virtual void AddElementToEntityCollection(EntityCollection collection, IEntity entity)
		{
			// The default adds the entity unchanged; derived documents can override this to do
			// more on add.
			collection.Add(entity);
		}

		public abstract string Title { get; }
		public abstract Uri Uri { get; }

		public abstract IDocumentCollection GetRelatedDocuments();
		public abstract IDocumentCollection GetRelatedDocuments(DocumentRelations relations);
		public abstract IDocumentCollection GetRelatedDocuments(object filter);

		public abstract void Save();
		public abstract void CancelEdit();
		public abstract bool Edit();
		public abstract void Reload();
		public abstract bool Delete();
		public abstract IDocument CreateCopy();

		public abstract bool IsNew { get; }
		public abstract bool IsModified { get; }
		public abstract bool IsDeleted { get; }
		public abstract bool IsEditing { get; }
		public abstract bool ReadOnly { get; }

		public abstract bool CanEdit();
		public abstract bool CanDelete();

		public abstract IDocumentPanel CreatePanel(Type windowType, DocumentViewStyle style);
		public abstract IEntity RestoringGetSavedEntity(IEntity entity);
		public abstract void RestoringRemoveEntityFromCollection(IEntity target);
	}
}
