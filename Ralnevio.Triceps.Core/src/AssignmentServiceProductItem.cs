/*
 * An entity that links an assignment, an assignment product item and an assignment service usage,
 * with a quantity and a free-text comment, plus a typed collection for it. Each of the three
 * references is held as an ID field and an object field. The object getter loads the entity
 * through EntityDomain.GetEntity on first read. Setting the object updates the ID, and setting the
 * ID drops the cached object. FillCopy moves these values onto another instance through the public
 * setters, so their checks and events apply to the copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.DBHelpers;

namespace Ralnevio.Triceps.Core.Entities {
	/// <summary>
	/// Ties a quantity of a product item to a service usage within an assignment.
	/// </summary>
	[DataContract]
	[EntitySkipRefresh]
	[EntityNonParameter]
    [ReplicateAsItemOnly]
    [EntityDescription("СТО")]
	[MapReplicationPriority(0)]
	[EntityCollection(typeof(AssignmentServiceProductItemCollection))]
	[ReplicationDependency(null, typeof(AssignmentServiceUsage), typeof(AssignmentProductItem))]
	public class AssignmentServiceProductItem : EntitySecureBase {
		/// <summary>
		/// Each ID and object field form a pair: a null object with a non-null ID means the entity
		/// is not loaded yet.
		/// </summary>
		private EntityID _assignmentID = EntityID.Null;
		private Assignment _assignment = null;
		private EntityID _productItemID = EntityID.Null;
		private AssignmentProductItem _productItem = null;
		private EntityID _serviceUsageID = EntityID.Null;
		private AssignmentServiceUsage _serviceUsage = null;
		protected double _quantity = 0;
		string _comment = null;
		
		public AssignmentServiceProductItem( IEntityDomain entityDomain ) : base( entityDomain ) {
		}
		
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.All)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Export)]
		[EntityDispositionNull(false)]
		public Assignment Assignment {
			get {
				// The domain is asked only while the cache is empty and the ID is set; a null ID
				// returns null without a call, and a loaded object is reused on later reads.
				if (_assignment == null && !_assignmentID.IsNull)
					_assignment = (Assignment)EntityDomain.GetEntity(typeof(Assignment), _assignmentID);
				return _assignment;
			}
			set {
				if( _assignment == value ) return;
				// When this is not a clone, setting the object whose ID already matches the stored
				// ID keeps the lazy state and raises no change event.
				if( !IsClone &&	( _assignment == value || ( _assignment == null && value != null && _assignmentID == value.ID && !value.ID.IsNull ) ) ) return;
				_assignment = value;
				if( _assignment != null )
					_assignmentID = _assignment.ID;
				else
					_assignmentID = EntityID.Null;
				// The event is named "Assignment" here and in the AssignmentID setter, so
				// listeners see one property name for both ways of changing the reference.
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Assignment" ) );
			}
		}
		
		[EntityExclude]
		public EntityID AssignmentID {
			get {
				// The ID follows the loaded object, so it stays correct after the object gets its
				// ID.
				if( _assignment != null ) _assignmentID = _assignment.ID;
				return _assignmentID;
			}
			set {
				if( _assignmentID == value ) return;
				_assignmentID = value;
				// The cached object is dropped so the getter loads the entity for the new ID.
				_assignment = null;
				// Listeners that then read Assignment trigger the lazy load for the new ID.
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Assignment" ) );
			}
		}
		
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Export)]
		[EntityDispositionNull(true)]
		public AssignmentProductItem ProductItem {
			get {
				// Loads the same way as Assignment; this reference is declared nullable with
				// EntityDispositionNull(true), while Assignment is not.
				if (_productItem == null && !_productItemID.IsNull)
					_productItem = (AssignmentProductItem)EntityDomain.GetEntity(typeof(AssignmentProductItem), _productItemID);
				return _productItem;
			}
			set {
				if( _productItem == value ) return;
				// For a clone the ID-match shortcut is skipped, so assigning the object that
				// matches the stored ID still caches it and raises the event.
				if( !IsClone &&	( _productItem == value || ( _productItem == null && value != null && _productItemID == value.ID && !value.ID.IsNull ) ) ) return;
				_productItem = value;
				if( _productItem != null )
					_productItemID = _productItem.ID;
				else
					_productItemID = EntityID.Null;
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ProductItem" ) );
			}
		}
		
		[EntityExclude]
		public EntityID ProductItemID {
			get {
				// Same rule as AssignmentID: the loaded object decides the ID.
				if( _productItem != null ) _productItemID = _productItem.ID;
				return _productItemID;
			}
			set {
				if( _productItemID == value ) return;
				_productItemID = value;
				_productItem = null;
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ProductItem" ) );
			}
		}
		
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Export)]
		[EntityDispositionNull(true)]
		public AssignmentServiceUsage ServiceUsage {
			get {
				// Same lazy load as the other two references: a null ID returns null and never
				// calls the domain.
				if ( _serviceUsage == null && !_serviceUsageID.IsNull )
					_serviceUsage = (AssignmentServiceUsage)EntityDomain.GetEntity( typeof( AssignmentServiceUsage ), _serviceUsageID );
				return _serviceUsage;
			}
			set {
				if( _serviceUsage == value ) return;
				if( !IsClone &&	( _serviceUsage == value || ( _serviceUsage == null && value != null && _serviceUsageID == value.ID && !value.ID.IsNull ) ) ) return;
				_serviceUsage = value;
				if( _serviceUsage != null )
					_serviceUsageID = _serviceUsage.ID;
				else
					_serviceUsageID = EntityID.Null;
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ServiceUsage" ) );
			}
		}
		
		[EntityExclude]
		public EntityID ServiceUsageID {
			get {
				// Same rule as AssignmentID: the loaded object decides the ID.
				if( _serviceUsage != null ) _serviceUsageID = _serviceUsage.ID;
				return _serviceUsageID;
			}
			set {
				if( _serviceUsageID == value ) return;
				_serviceUsageID = value;
				_serviceUsage = null;
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ServiceUsage" ) );
			}
		}
		
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Development)]
		[EntityPropertyVisibility((EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Export | EntityPropertyVisibilityStyle.Filter))]
		[Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,5)")]
		public double Quantity {
			get { return _quantity; }
			set {
				// Values are rounded to 5 decimals to fit decimal(24,5); 1.0000001 is stored as 1
				// and raises no change when 1 is already set.
				if (_quantity == Math.Round(value, 5)) return;
				_quantity = Math.Round(value, 5);
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quantity"));
			}
		}
		
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.Grid | EntityPropertyVisibilityStyle.Export)]
        [Ralnevio.Jacar.Entity.EntityDispositionLength((Int32)4000)]
        public string Comment {
			get { return _comment; }
			set {
				// Strings compare by value, so assigning an equal string raises no event; null and
				// an empty string count as different.
				if(_comment == value) return;
				_comment = value;
				OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs("Comment") );
			}
		}

		/// <summary>
		/// base.FillCopy runs first, then each value goes through the copy's setters and may raise
		/// change events on it. If the copy is not a clone and already holds a matching ID with no
		/// loaded object, the reference setters return early and the copy keeps loading lazily.
		/// </summary>
		public void FillCopy( AssignmentServiceProductItem apiCopy ) {
			base.FillCopy( apiCopy );
			// References are copied, so the copy shares the same assignment, usage and product
			// item.
			apiCopy.Assignment = Assignment;
			apiCopy.Quantity = Quantity;
			apiCopy.Comment = Comment;
			apiCopy.ServiceUsage = ServiceUsage;
			apiCopy.ProductItem = ProductItem;
		}
	}
	
	/// <summary>
	/// Typed collection named in the entity's EntityCollection attribute; each member passes
	/// straight to the inherited List and casts where a typed result is returned.
	/// </summary>
	[DataContract]
    [KnownType(typeof(AssignmentServiceProductItem))]
    [EntityCollection(typeof(AssignmentServiceProductItem))]
	public class AssignmentServiceProductItemCollection : EntityCollection {   

		public AssignmentServiceProductItemCollection( CollectionState state ) : base( state ) {
		}
		
		public AssignmentServiceProductItemCollection() : base() {
		}
		
		/// <summary>
		/// Reports the element type the collection holds, matching the type that OnValidate
		/// accepts.
		/// </summary>
		public override Type ElementType() {
			return typeof( AssignmentServiceProductItem );
		}
		
		public void Insert( int index, AssignmentServiceProductItem value ) {
			List.Insert( index, value );
		}
		
		/// <summary>
		/// Returns the index of the added element as given by List.Add.
		/// </summary>
		public int Add( AssignmentServiceProductItem value ) {
			return List.Add( value );
		}
		
		
        public void Remove( AssignmentServiceProductItem value ) {
            List.Remove ( value );
        }
		
		/// <summary>
		/// The getter casts the stored item; the setter stores the value as given.
		/// </summary>
		public AssignmentServiceProductItem this [int index ] {
			get { return ( AssignmentServiceProductItem ) List[index]; }
			set { List[index] = value; }
		}
		
		/// <summary>
		/// Returns the position found by List.IndexOf, or -1 when the value is absent.
		/// </summary>
		public int IndexOf( AssignmentServiceProductItem value ) {
			return List.IndexOf( value );
		}
		
		public bool Contains( AssignmentServiceProductItem value ) {
			return List.Contains( value );
		}

		protected override void OnValidate( object value ) {
			base.OnValidate( value );
			// Rejects any other type, so the typed indexer cast cannot fail.
			if(!(value is AssignmentServiceProductItem))
			    throw new ArgumentException( "value should be AssignmentServiceProductItem for this collection", "value" );
		}
	}
}
