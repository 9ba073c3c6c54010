/*
 * Defines a campaign entity whose Name, Description and Visible setters store a value and raise a
 * change notification only when it differs. Its items are a lazily created child collection. An
 * entity with no ID, or a clone, starts with an empty collection; otherwise the items come from
 * EntityDomain.ListCampaignItems. Reload drops the cached collection, so the next read of Items
 * fetches it again.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	#region Campaign

	/// <summary>
	/// Campaign entity.
	/// </summary>
	[EntityDefaultProperty("Name"),EntityReplication(9),EntityCollection(typeof(CampaignCollection))]
	public class Campaign : EntityAuditedBase
	{
		#region Constructores
		/// <summary>
		/// Constructor.
		/// </summary>
		public Campaign (IEntityDomain entityDomain) : base (entityDomain) {}
		#endregion
		#region Properties

		#region Name
		private string _name="";
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityDispositionLength(200)]
		public string Name
		{
			set
			{
				// Equal values return early, so no PropertyChanged is raised for an assignment
				// that changes nothing.
				if(_name==value) return;
				_name=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
			get
			{
				return _name;
			}
		}
		#endregion

		#region Description

		private string _description="";

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityDispositionLength(2000),EntityPropertyDefault(EntityPropertyDefaultStyle.Visible)]
		public string Description
		{
			set
			{
				if(_description==value) return;
				_description=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
			}
			get
			{
				return _description;
			}
		}
		#endregion

		#region Visible
		private bool _visible=false;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Visible),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityDispositionDefault("0")]
		public bool Visible
		{
			set
			{
				if(_visible==value) return;
				_visible=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Visible"));
			}
			get
			{
				return _visible;
			}
		}
		#endregion

		#region Items
		private CampaignItemCollection _items;
		[EntityDispositionSkip,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),MapIgnore,MapCollection]
		public CampaignItemCollection Items
		{
			get
			{
				if(_items==null)
				{
					//Si la ID es null, inicializamos la colección téoricamente.
					if(ID.IsNull||IsClone) _items=new CampaignItemCollection();
					//En caso contrario la recuperamos de base de datos.
					else _items=EntityDomain.ListCampaignItems(this);
					// This runs for both new and loaded collections. Either way the collection
					// tracks all items and carries the relation to this campaign through the
					// CampaignItem property named Campaign.
					_items.TrackingAll=true;
					_items.SetRelation(typeof(CampaignItem),"Campaign",this);
				}
				return _items;
			}
		}

		/// <summary>
		/// The cached items are discarded after the base reload, and an Items change is raised only
		/// if they had been loaded. The collection is not refetched here but on the next read of
		/// Items.
		/// </summary>
		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			if(_items!=null)
			{
				_items=null;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
			}
		}
		#endregion
		#endregion

	}
	#endregion
	//Elvezo:FromEntityEnd

}
