using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Properties;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.Collections;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Под заказ
	/// </summary>
	[EntityDescription("Под заказ")]
	[EntityDefaultProperty("Name")]
	[EntityCollection(typeof(ProductOrderWorkflowCollection))]
	[global::Ralnevio.Jacar.Entity.EntityReplicationAttribute ( 3 ),
	global::Ralnevio.Jacar.Entity.EntityHiddenTypeAttribute(typeof(ProductOrderWorkflowND))]
	[Serializable]
	public class ProductOrderWorkflow : EntityAuditedBase, ISiteEntity
	{
		/// <summary>
		/// The site is kept two ways, as a loaded object and as an ID. The object is fetched lazily
		/// from the ID and the ID is refreshed from the object.
		/// </summary>
		private bool _isDisabled;
		private string _comment;
		private Site _site;
		private string _name = "";
		private EntityID _siteID = EntityID.Null;
		private ProductOrderWorkflowItemCollection _items = null;

		public ProductOrderWorkflow(IEntityDomain entityDomain)
			: base(entityDomain)
		{
		}

		/// <summary>
		///		Gets or sets a flag indicating whether the workflow is disabled
		/// </summary>
		/// <value>
		///		<c>true</c> if the workflow is disabled; <c>false</c> otherwise.
		///	</value>
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.Editor)]
		public bool IsDisabled
		{
			get
			{
				return _isDisabled;
			}
			set
			{
				// Setters return early on an equal value, so PropertyChanged fires only on a real
				// change.
				if (_isDisabled == value)
					return;
				_isDisabled = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
			}
		}

		/// <summary>
		///		Gets or sets value of property <c>Comment</c>
		/// </summary>
		/// <value>
		///		Can be <c>null</c>, if not defined.
		///	</value>
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.Editor)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				if ((_comment == value))
					return;
				_comment = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}

		/// <summary>
		///		Gets or sets value of property <c>Name</c>
		/// </summary>
		/// <value>
		///		Can be <c>null</c>, if not defined.
		///	</value>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Tabular)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editor)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if ((_name == value))
					return;
				_name = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		/// <summary>
		///		Gets or sets reference to the object referenced as Site.
		/// </summary>
		/// <remarks>
		///		Supports lazy load.
		///	</remarks>
		[EntityDispositionNullAttribute ( false )]
		[MapIgnore]
		public Ralnevio.Triceps.Core.Entities.Site Site
		{
			get
			{
				// Loads the site only when it is not held yet and the ID is set. A null ID gives a
				// null Site.
				if (((null == _site) && (false == _siteID.IsNull)))
				{
					_site = EntityDomain.GetSite(_siteID);
				}
				return _site;
			}
			set
			{
				// Nothing changes if the same object is assigned, or if the site is not yet loaded
				// and the ID already matches a non-null value.
				if (((_site == value) || ((null == _site) && (null != value) && ((this._siteID == value.ID) && (false == value.ID.IsNull)))))
				{
					return;
				}
				_site = value;
				if ((null != _site))
				{
					_siteID = _site.ID;
				}
				else
				{
					// Clearing the site also clears the ID, so the lazy getter does not load the
					// old site again.
					_siteID = EntityID.Null;
				}
				this.OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		/// <summary>
		/// Переместить документ в объект указанного сайта
		/// </summary>
		public TricepsEntityBase MoveToSite(global::Ralnevio.Triceps.Core.Entities.Site site)
		{
			// Clones are refused. The move itself is done by the domain's "MoveDocument" load,
			// which returns the moved entity.
			if ( IsClone )
				throw new System.InvalidOperationException ( "Clone cannot be moved" );
			return ( TricepsEntityBase ) EntityDomain.Load ( GetType ( ), "MoveDocument", this, site );
		}


		[EntityExclude()]
		public EntityID SiteID
		{
			get
			{
				// The loaded site wins over the stored ID, and the ID is synced from it.
				if ((null != _site))
				{
					_siteID = _site.ID;
				}
				return _siteID;
			}
			set
			{
				if ((_siteID == value))
				{
					return;
				}
				_siteID = value;
				// Drops the cached site so the next Site read loads the one for the new ID. The
				// notice is raised for "Site", since SiteID is excluded from entity properties.
				_site = null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		/// <summary>
		///		Gets related <c>ProductOrderWorkflowItemCollection</c> collection of
		///		<c>ProductOrderWorkflowItem</c> relation members.
		/// </summary>
		/// <value>
		///		Can be <c>null</c>, if not defined.
		///	</value>
		[EntityDispositionSkipAttribute()]
		[MapIgnore()]
		[MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public Ralnevio.Triceps.Core.Entities.ProductOrderWorkflowItemCollection Items
		{
			get
			{
				if (this._items == null)
				{
					// Unsaved workflows and clones get an empty collection and are never loaded
					// from the domain.
					if (ID.IsNull || IsClone)
						this._items = new ProductOrderWorkflowItemCollection();
					else
						this._items = EntityDomain.ListWorkflowItems(this);
					// Every collection, new or loaded, is tracked and tied to this workflow
					// through "Workflow", so items added later point back here.
					this._items.TrackingAll = true;
					this._items.SetRelation(typeof(ProductOrderWorkflowItem), "Workflow", this);
				}
				return this._items;
			}
		}

		public override void Reload(bool onlyChilds)
		{
			// The cached items are dropped after the base reload, so the next Items read fetches
			// them again. Listeners are told only if items had been loaded.
			base.Reload(false);

			if (this._items != null) {
				this._items = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Items"));
			}
		}

		/// <summary>
		///		Represents a entity which is hidden
		/// </summary>
		internal class ProductOrderWorkflowND : ProductOrderWorkflow, IHiddenEntity
		{
			/// <summary>
			/// Stands in for a workflow that cannot be shown. It keeps the ID and shows a fixed
			/// placeholder name.
			/// </summary>
			public ProductOrderWorkflowND(IEntityDomain entityDomain, EntityID id)
				: base(entityDomain)
			{
				this.ID = id;
				Name = " << Значение не доступно >> ";
			}
		}
	}
}
#pragma warning restore 1591
