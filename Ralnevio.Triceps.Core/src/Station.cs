/*
 * An audited entity with a name, two flags, a comment, a sale type and three references
 * (Enterprise, Site, Warehouse), plus lazily built Post and StationMechanic child lists. Each
 * reference is kept as a cached object paired with an EntityID: the object getter loads from
 * EntityDomain on demand using the ID, and the ID getter refreshes the ID from a loaded object.
 * Setting the ID drops the cached object, so the next read reloads it. Each setter returns on an
 * unchanged value and otherwise raises PropertyChanged.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.Mapping;
using System.Web;
using Ralnevio.Triceps.Core;
namespace Ralnevio.Triceps.Core.Entities
{
	[EntityReplication(55)]
	[EntityCollection(typeof(StationCollection))]
	[EntityDescription("СТО")]
	[EntityDefaultProperty("Name")]
	[EntitySkipRefresh]
	[EntityHiddenType(typeof(Station.StationND))]	
	public class Station  : EntityAuditedBase
	{
		public Station(IEntityDomain entityDomain) : base(entityDomain) {}
		
		/// <summary>
		/// Registered as the hidden type: it carries only the given ID and a fixed placeholder
		/// Name, and sets them through the normal properties.
		/// </summary>
		internal class StationND : Station, IHiddenEntity
		{
			public StationND(IEntityDomain entityDomain, EntityID id) : base(entityDomain)
			{
				ID = id;
				Name = " << Значение не доступно >> ";
			}
		}
		string _name;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.ColumnGrid)]
		public string Name
		{
			get	{ return _name;}
			set
			{
				// String equality compares content, so assigning an equal string raises no event.
				if (_name == value) return;
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}
		private Enterprise _enterprise;
		/// <summary>
		/// Starts as EntityID.Null, so the Enterprise getter returns null without querying until an
		/// ID or object is set.
		/// </summary>
		private EntityID _enterpriseID = EntityID.Null;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[EntityDispositionNull(false)]
		[MapIgnore]
		public Enterprise Enterprise
		{
			get 
			{ 
				// The domain is queried only when no object is cached and the ID is not null, and
				// the result is cached so later reads skip the domain.
				if (_enterprise == null && !_enterpriseID.IsNull)
					_enterprise = (Enterprise) EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID);
				return _enterprise; 
				
			}
			set
			{
				if (_enterprise == value) return;
				// Outside a clone, an object whose non-null ID equals the stored ID is ignored
				// while nothing is loaded: with _enterpriseID = 7, _enterprise null and value.ID =
				// 7, the setter returns without caching value or raising the event, and a clone
				// always takes the object.
				if (!IsClone && (_enterprise == value || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull))) return;
				_enterprise = value;
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				else
					_enterpriseID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}
		[EntityExclude]
		public EntityID EnterpriseID
		{
			get 
			{
				// A loaded object takes precedence, so the ID is re-read from it on every access.
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				return _enterpriseID;
			}
			set 
			{
				if (_enterpriseID == value)
					return;
				_enterpriseID = value;
				// Dropping the cached object makes the next Enterprise read reload it for the new
				// ID, and the event is named "Enterprise" so listeners watch a single name for
				// both properties.
				_enterprise = null;
		      	OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}
		private Site _site;
		private EntityID _siteID = EntityID.Null;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.ColumnGrid)]
		[MapIgnore]
		public Site Site
		{
			get 
			{ 
				// Same lazy load-and-cache rule as Enterprise, keyed on _siteID.
				if (_site == null && !_siteID.IsNull)
					_site = (Site) EntityDomain.GetEntity(typeof(Site), _siteID);
				return _site; 
				
			}
			set
			{
				if (_site == value) return;
				// Same rule as the Enterprise setter: a matching non-null ID with no loaded Site
				// is ignored unless this is a clone.
				if (!IsClone && (_site == value || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))) return;
				_site = value;
				if (_site != null)
					_siteID = _site.ID;
				else
					_siteID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}
		[EntityExclude]
		public EntityID SiteID
		{
			get 
			{
				if (_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set 
			{
				if (_siteID == value)
					return;
				_siteID = value;
				// Clearing _site forces a reload from the new ID, and the event uses the name
				// "Site".
				_site = null;
		      	OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}
		private Warehouse _warehouse;
		private EntityID _warehouseID = EntityID.Null;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[MapIgnore]
		[EntityDispositionNull(true)]
		public Warehouse Warehouse
		{
			get 
			{ 
				// Same lazy load-and-cache rule as Enterprise, keyed on _warehouseID.
				if (_warehouse == null && !_warehouseID.IsNull)
					_warehouse = (Warehouse) EntityDomain.GetEntity(typeof(Warehouse), _warehouseID);
				return _warehouse; 
				
			}
			set
			{
				if (_warehouse == value) return;
				if (!IsClone && (_warehouse == value || (_warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull))) return;
				_warehouse = value;
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				else
					_warehouseID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}
		[EntityExclude]
		public EntityID WarehouseID
		{
			get 
			{
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				return _warehouseID;
			}
			set 
			{
				if (_warehouseID == value)
					return;
				_warehouseID = value;
				// Clearing _warehouse forces a reload from the new ID, and the event uses the name
				// "Warehouse".
				_warehouse = null;
		      	OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}
		bool _default;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		public bool Default
		{
			get	{ return _default;}
			set
			{
				if (_default == value) return;
				_default = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Default"));
			}
		}
		bool _isDisabled;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		public bool IsDisabled
		{
			get	{ return _isDisabled;}
			set
			{
				if (_isDisabled == value) return;
				_isDisabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
			}
		}
		private PostCollection _posts;
		[MapIgnore]
		[EntityDispositionSkip]
		[MapCollection]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public PostCollection Posts 
		{
			get
			{
				// The list is built once and cached: a station with a null ID or a clone gets an
				// empty PostCollection without a query, otherwise EntityDomain.List fetches the
				// Posts whose Station equals this one.
				if (_posts == null)
				{
					if ((ID.IsNull) || (IsClone))
						_posts = new PostCollection();
					else
					{
						Condition condition = new Condition(Expression.Equal(Expression.Property("Station"), Expression.Constant(this)));
						// Casting through object lets the compiler accept the conversion, and it
						// throws at run time if the returned list is not a PostCollection.
						_posts = (PostCollection)(object)EntityDomain.List(typeof (Post), "Condition", condition);
					}

					// Both branches enable tracking and register the Station relation to this
					// entity, whether the list came from a query or was created empty.
					_posts.TrackingAll = true;
					_posts.SetRelation(typeof(Post), "Station", this);
				}
				return _posts;
			}
		}
		private StationMechanicCollection _mechanics;
		[EntityDispositionSkip]
		[MapCollection]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public StationMechanicCollection Mechanics 
		{
			get
			{
				// Same build-once rule as Posts, applied to StationMechanic entries linked by
				// their Station property.
				if (_mechanics == null)
				{
					if ((ID.IsNull) || (IsClone))
						_mechanics = new StationMechanicCollection();
					else
					{
						Condition condition = new Condition(Expression.Equal(Expression.Property("Station"), Expression.Constant(this)));
						_mechanics = (StationMechanicCollection)(object)EntityDomain.List(typeof (StationMechanic), "Condition", condition);
					}

					_mechanics.TrackingAll = true;
					_mechanics.SetRelation(typeof(StationMechanic), "Station", this);
				}
				return _mechanics;
			}
		}
		string _Comment;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.ColumnGrid)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get	{ return _Comment;}
			set
			{
				if (_Comment == value) return;
				_Comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}
		/// <summary>
		/// The field starts at 0, matching the declared disposition default of "0".
		/// </summary>
		int _saleType;
		[EntityPropertyVisibility(
			EntityPropertyVisibilityStyle.EditForm |
			EntityPropertyVisibilityStyle.ColumnGrid |
			EntityPropertyVisibilityStyle.SearchForm)]
		[EntityDispositionNull(false)]
		[EntityDispositionIndex]
		[EntityDispositionDefault("0")]
		public int SaleType
		{
			get	{ return _saleType;}
			set
			{
				if (_saleType == value) return;
				_saleType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("SaleType"));
			}
		}
	}
}
