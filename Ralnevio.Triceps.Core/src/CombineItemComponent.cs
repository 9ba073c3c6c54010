/*
 * Models one component line of a combine item as an entity that raises change notifications. Each
 * reference (combine item, product batch, product kit item) is held twice, as a cached object and
 * as an EntityID. Paired getters and setters keep the two in step, loading the object lazily from
 * the entity domain on first read when only the ID is set. Setting an ID drops the cached object
 * so the next read reloads it, while setting an object copies its ID. Setters return early on no
 * change, so PropertyChanged fires only when a value really changes.
 */
using System;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	[DataContract]
	[EntityDispositionSoftDelete]
	[EntityNonParameter]
	[EntitySkipRefresh]
	[EntityCollection(typeof(CombineItemComponentCollection))]
	[EntityReplication(400)]
	public class CombineItemComponent : ProductItemQuantitiedNullable
	{
		CombineItem _combineItem;
		EntityID _combineItemID = EntityID.Null;
		bool _deleted = false;
		ProductBatch _productBatch;
		EntityID _ProductBatchID = EntityID.Null;
		public CombineItemComponent( IEntityDomain entityDomain ) : base( entityDomain )
		{
		}

		[EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AllForms)]
		public CombineItem CombineItem
		{
			get
			{
				// Loads only when an ID is known and nothing is cached; later reads return the
				// cached object without asking the domain again, and a null ID simply yields null.
				if( _combineItem == null && !_combineItemID.IsNull ) _combineItem = (CombineItem)EntityDomain.GetEntity( typeof( CombineItem ), _combineItemID );
				return _combineItem;
			}
			set
			{
				if( _combineItem == value ) return;
				// For a non-clone, assigning an object whose ID equals the stored ID while nothing
				// is cached is skipped, so no change is raised; a clone takes such an object and
				// fires the event.
				if( !IsClone && ( _combineItem == value || ( _combineItem == null && value != null && _combineItemID == value.ID && !value.ID.IsNull ) ) ) return;
				_combineItem = value;
				if( _combineItem != null )
					_combineItemID = _combineItem.ID;
				else
					_combineItemID = EntityID.Null;
				OnPropertyChanged( new PropertyChangedEventArgs( "CombineItem" ) );
			}
		}
		[EntityExclude]
		public EntityID CombineItemID
		{
			get
			{
				// The cached object's ID wins over the stored one, so an ID given to the object
				// after it was attached is still reported.
				if( _combineItem != null ) _combineItemID = _combineItem.ID;
				return _combineItemID;
			}
			set
			{
				if( _combineItemID == value ) return;
				_combineItemID = value;
				// Clearing the cache makes the CombineItem getter load the entity for the new ID;
				// the event carries the object property's name, so listeners see one change for
				// either view.
				_combineItem = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "CombineItem" ) );
			}
		}

		[EntityDispositionSkipStore( true )]
		[EntityDispositionSkip( typeof( CombineItem ) )]
		public bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				if( _deleted == value ) return;
				_deleted = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Deleted" ) );
			}
		}


		[MapIgnore]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.AllForms )]
		[EntityDispositionNull( true )]
		public ProductBatch ProductBatch
		{
			get
			{
				if( _productBatch == null && !_ProductBatchID.IsNull )
					_productBatch = (ProductBatch)EntityDomain.GetEntity( typeof( ProductBatch ), _ProductBatchID );

				return _productBatch;
			}
			set
			{
				// Same no-op rules as CombineItem but without the clone check, so even a clone
				// skips a same-ID object while nothing is cached.
				if( _productBatch == value || ( _productBatch == null && value != null && _ProductBatchID == value.ID && !value.ID.IsNull ) ) return;

				_productBatch = value;

				if( _productBatch != null )
					_ProductBatchID = _productBatch.ID;
				else
					_ProductBatchID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "ProductBatch" ) );
			}
		}

		[EntityExclude]
		public EntityID ProductBatchID
		{
			get
			{
				if ( _productBatch != null ) _ProductBatchID = _productBatch.ID;

				return _ProductBatchID;
			}
			set
			{
				if ( _ProductBatchID == value ) return;

				_ProductBatchID = value;
				_productBatch = null;

				OnPropertyChanged( new PropertyChangedEventArgs( "ProductBatch" ) );
			}
		}

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.AllForms)]
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Constructor)]
        public ProductKitItem ProductKitItem
        {
            get
            {
                // Unlike the other references this loads through EntityDomainBase.Load, so the
                // domain must be an EntityDomainBase or the cast throws InvalidCastException.
                if (_productKitItem == null && !_productKitItemID.IsNull)
                    _productKitItem = (ProductKitItem)((EntityDomainBase)EntityDomain).Load(typeof(ProductKitItem), _productKitItemID);

                return _productKitItem;
            }
            set
            {
                if (_productKitItem == value || (_productKitItem == null && value != null && _productKitItemID == value.ID && !value.ID.IsNull))
                    return;

                _productKitItem = value;
                if (_productKitItem != null)
                    _productKitItemID = _productKitItem.ID;
                else
                    _productKitItemID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("ProductKitItem"));
            }
        }

        [EntityExclude]
        public EntityID ProductKitItemID
        {
            get
            {
                if (_productKitItem != null) _productKitItemID = _productKitItem.ID;

                return _productKitItemID;
            }
            set
            {
                if (_productKitItemID == value)
                    return;

                _productKitItemID = value;
                // Clearing the cached kit item forces a reload through Load on the next read of
                // ProductKitItem.
                _productKitItem = null;

                OnPropertyChanged(new PropertyChangedEventArgs("ProductKitItem"));
            }
        }

        string _WarehouseItemCode;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.AllForms)]
        [EntityDispositionDefault("''")]
        public string WarehouseItemCode
        {
            get
            {
                return _WarehouseItemCode;
            }
            set
            {
                if (_WarehouseItemCode == value) return;

                _WarehouseItemCode = value;

                OnPropertyChanged(new PropertyChangedEventArgs("WarehouseItemCode"));
            }
        }

        /// <summary>
        /// Backing fields for ProductKitItem; with a null ID and no object the getter returns null.
        /// </summary>
        EntityID _productKitItemID = EntityID.Null;
        ProductKitItem _productKitItem;

        double _priceIn;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.AllForms)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Constructor)]
        public double PriceIn
        {
            get
            {
                return _priceIn;
            }
            set
            {
                // Compares against the rounded value: with 3.14 stored, setting 3.141 is a no-op
                // and raises nothing, while setting 3.14159 on 0 stores 3.14 and fires the event.
                if( _priceIn == Math.Round( value, 2 ) ) 
                    return;

                _priceIn = Math.Round( value, 2 );
                
                OnPropertyChanged( new PropertyChangedEventArgs( "PriceIn" ) );
            }
        }
	}
}
