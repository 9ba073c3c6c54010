/*
 * Holds one supplier account record as plain auto-properties: display title, site, account and
 * branch selection, login data, parameters, enabled and validity flags and an error text. The
 * class implements IEntity, IBindingObject and IQwepSupplier so it can be passed where those
 * contracts are expected, and EntityDefaultProperty names Title as its default property.
 */
using System;
using System.ComponentModel;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Interfaces.WebInterfaces;
using Ralnevio.Triceps.Core.Searcher;

namespace Ralnevio.Triceps.Core.Entities
{
	#region Interface

	[EntityDefaultProperty("Title")]
	public class QwepSupplier : IEntity, IBindingObject, IQwepSupplier
	{
		public string Title { get; set; }

		public string Site { get; set; }

		public int QwepAccountId { get; set; }

		public string BranchTitle { get; set; }

		public Guid? BranchUuid { get; set; }

		/// <summary>
		/// Elements are typed by interface; QwepSupplierBranchConverter can give Json.NET a
		/// concrete QwepSupplierBranch to create when these are deserialized.
		/// </summary>
		public IQwepSupplierBranch[] Branches { get; set; }

		public string Login { get; set; }

		public string Password { get; set; }

		public string Parameters { get; set; }

		public Guid? SubSupplierUuid { get; set; }

		public int BusinessAccountId { get; set; }

		public bool IsEnabled { get; set; }

		public bool IsValid { get; set; }

		public Guid Uuid { get; set; }
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Built only from the account id, title and login, so for id 5, title A and login b the
		/// text is "QwepAccountId: 5; Title: A; Login: b".
		/// </summary>
		public override string ToString() => $"QwepAccountId: {QwepAccountId}; Title: {Title}; Login: {Login}";

		#endregion Interface

		#region Interface EntityBase

		public EntityID ID { get; set; }
		public long Version { get; set; }
		public bool IsReadonly { get; set; }
		public bool IsModified { get; set; }
		public bool IsInitializing { get; }
		public bool IsDeleted { get; set; }
		public bool IsEdit { get; set; }
		public bool IsClone { get; }
		public EntityBase Original { get; }
		public bool CanSave { get; }
		public EntityState EntityState { get; set; }
		public IEntityDomain EntityDomain { get; }

		public IEntity GetEditableCopy()
		{
			return null;
		}

		public void CommitChange()
		{
		}

		public void CommitChange(bool ignoreVersionConflict)
		{
		}

		public void Store()
		{
		}

		public void Reload()
		{
		}

		public void Reload(bool onlyChilds)
		{
		}

		public void Delete()
		{
		}

		public void NotifyDepentantEntityes()
		{
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Interface EntityBase
	}
}
