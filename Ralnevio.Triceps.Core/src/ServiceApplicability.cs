using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// <para>Agreement of the <see cref="Service"/> and applicable <see cref="Filter"/>s.</para>
	/// </summary>
	[Obsolete]
	[EntityNonParameter]
	[EntityCollection( typeof( ServiceApplicabilityCollection ) )]
	[EntityDefaultProperty( "Filter" )]
	[EntityDescription( "СТО" )]
	public class ServiceApplicability : EntitySecureBase
	{
		private Service _service;
		private Filter _filter;
		private ApplicabilityType _applicabilityType;
		private Int32 _order;

		/// <summary>
		/// A null ID means no related record; the getters load only when the cache is empty and the
		/// ID is not null.
		/// </summary>
		private EntityID _serviceID = EntityID.Null;
		private EntityID _filterID = EntityID.Null;

		/// <summary>
		/// Initializes new instance of the <see cref="ServiceApplicability"/> class.
		/// </summary>
		/// <param name="entityDomain"></param>
		public ServiceApplicability( IEntityDomain entityDomain )
			: base( entityDomain )
		{
		}

		/// <summary>
		/// <para>The <see cref="Service"/> of the ServiceAplicability.</para>
		/// </summary>
		/// <value><para>Reference to <see cref="Service"/> object.</para></value>
		[EntityPropertyReplication( ReplicationDirection.Normal )]
		[EntityDispositionNull( false )]
		[MapIgnore]
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.All )]
		public Service Service
		{
			get
			{
				// Loads once; a null result is not cached, so each later read queries the domain
				// again.
				if( _service == null && _serviceID.IsNull == false )
					_service = (Service)EntityDomain.GetEntity( typeof( Service ), _serviceID );

				return _service;
			}
			set
			{
				if( ReferenceEquals( _service, value ) )
					return;

				// A clone always takes the new instance even when it carries the same ID, so it
				// stops sharing the loaded object; a non-clone with no loaded object and a
				// matching non-null ID keeps lazy state and raises no change.
				if( IsClone == false && ( ReferenceEquals( _service, value ) || ( _service == null && value != null && _serviceID == value.ID && value.ID.IsNull == false ) ) )
					return;

				_service = value;
				if( _service != null )
					_serviceID = _service.ID;
				else
					_serviceID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Service" ) );
			}
		}

		/// <summary>
		/// <para>The identifier of the <see cref="Service"/> of the ServiceAplicability.</para>
		/// </summary>
		/// <value><para>Identifier of the <see cref="Service"/> object.</para></value>
		[EntityExclude]
		public EntityID ServiceID
		{
			get
			{
				// A loaded Service wins over the stored ID, so the ID follows any ID the object
				// has been given since it was assigned.
				if( _service != null )
					_serviceID = _service.ID;
				return _serviceID;
			}
			set
			{
				if( _serviceID == value )
					return;

				_serviceID = value;
				// Dropping the cached object forces the next Service read to load the entity for
				// the new ID.
				_service = null;

				// Notifies under "Service", not "ServiceID", so listeners bound to the reference
				// see ID changes too.
				OnPropertyChanged( new PropertyChangedEventArgs( "Service" ) );
			}
		}

		/// <summary>
		/// <para>The <see cref="Filter"/> of the ServiceAplicability.</para>
		/// </summary>
		/// <value><para>Reference to <see cref="Filter"/> object.</para></value>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.All )]
		[MapIgnore]
		[EntityPropertyDefault( EntityPropertyDefaultStyle.DefaultValue )]
		[EntityDispositionNull( true )]
		public Filter Filter
		{
			get
			{
				if( _filter == null && _filterID.IsNull == false )
					_filter = (Filter)EntityDomain.GetEntity( typeof( Filter ), _filterID );

				return _filter;
			}
			set
			{
				if( ReferenceEquals( _filter, value ) && ( value != null || _filterID.IsNull ) )
					return;

				// Same rule as Service: a non-clone keeps an unloaded reference whose ID already
				// matches, a clone always replaces it.
				if( IsClone == false && ( ( value != null && ReferenceEquals( _filter, value ) ) || ( _filter == null && value != null && _filterID == value.ID && value.ID.IsNull == false ) ) )
					return;

				_filter = value;
				if( _filter != null )
					_filterID = _filter.ID;
				else
					_filterID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "Filter" ) );
			}
		}

		/// <summary>
		/// <para>The identifier of the <see cref="Filter"/> of the ServiceAplicability.</para>
		/// </summary>
		/// <value><para>Identifier of the <see cref="Filter"/> object.</para></value>
		[EntityExclude]
		public EntityID FilterID
		{
			get
			{
				// Refreshes the stored ID from the loaded Filter, as for ServiceID.
				if( _filter != null )
					_filterID = _filter.ID;
				return _filterID;
			}
			set
			{
				if( _filterID == value )
					return;

				_filterID = value;
				// Clears the cached Filter so the next read loads the entity for the new ID.
				_filter = null;

				// Raised under "Filter" so reference and ID stay one observable property.
				OnPropertyChanged( new PropertyChangedEventArgs( "Filter" ) );
			}
		}

		/// <summary>
		/// <para>Defines the applicability type of the agreement.</para>
		/// </summary>
		/// <value><para>Value of the <see cref="ApplicabilityType"/> type.</para></value>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.All )]
		public ApplicabilityType ApplicabilityType
		{
			get
			{
				return _applicabilityType;
			}
			set
			{
				// Equal values raise no notification.
				if( _applicabilityType == value )
					return;

				_applicabilityType = value;

				OnPropertyChanged( new PropertyChangedEventArgs( "ApplicabilityType" ) );
			}
		}

		/// <summary>
		/// <para>Defines the application order of the ServiceApplicability object.</para>
		/// </summary>
		/// <value><para>Value of the <see cref="int"/> type.</para></value>
		[EntityPropertyVisibility( EntityPropertyVisibilityStyle.All )]
		public Int32 Order
		{
			get
			{
				return _order;
			}
			set
			{
				if( _order == value )
					return;

				_order = value;

				OnPropertyChanged( new PropertyChangedEventArgs( "Order" ) );
			}
		}
	}
}
