/*
 * Holds one material-consumption norm: a link to an AbstractOperation, a link to a Filter, an
 * integer EstimationTotal and a cost rounded to cents, plus a typed collection of such norms. Each
 * link is kept both as a cached object and as an EntityID. The getter loads the object from
 * EntityDomain on first read when only the ID is set. Setting the ID drops the cached object, and
 * setting the object rewrites the ID. Both kinds of write raise the object property's change
 * event. The collection wraps the base List with typed members and rejects elements of any other
 * type.
 */
namespace Ralnevio.Triceps.Core.Entities.CTO.Abstract
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Collections.Generic; 
	using Ralnevio.Jacar.Entity;
	using Ralnevio.Jacar.Data;
	using Ralnevio.Jacar.Data.Mapping;
	using Ralnevio.Triceps.Core.Entities.CTO;
	/// <summary>
	/// Нормы расхода материалов
	/// </summary>
	[EntityCollection(typeof(AbstractMaterialConditionCollection))]
	[EntityDefaultProperty("Filter")]
	[EntityDescription("СТО")]
	[EntityNonParameter()]
    [EntitySkipRefresh()]
	public class AbstractMaterialCondition : EntitySecureBase
	{
		#region  private fields

		/// <summary>
		/// Cached object for AbstractOperationID; null here with a non-null ID means not yet
		/// loaded, not absent.
		/// </summary>
		private AbstractOperation _abstractOperation;
		private Filter _filter;
		private int _estimationTotal;
		private double _estimationCostTotal;
		/// <summary>
		/// EntityID.Null means no operation is linked, and then the getter returns null without
		/// asking the domain.
		/// </summary>
		private EntityID _abstractOperationID = EntityID.Null;
		private EntityID _filterID = EntityID.Null;

		#endregion

		#region constructor

		public AbstractMaterialCondition(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

        #endregion

        #region  Properties
        /// <summary>
        /// Операция
        /// </summary>
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
        [EntityDispositionNull(false)]
        [EntityPropertyReplication(ReplicationDirection.None)]
		public AbstractOperation AbstractOperation
		{
			get
			{
				// Loads at most once per ID; later reads reuse the cache until the ID setter
				// clears it.
				if (_abstractOperation == null && !_abstractOperationID.IsNull)
					_abstractOperation = (AbstractOperation)EntityDomain.GetEntity(typeof(AbstractOperation), (EntityID)_abstractOperationID);
				return _abstractOperation;
			}
			set
			{
				// Assigning the same object is a no-op and raises no change event.
				if (_abstractOperation == value)
					return;
				// Outside a clone, assigning an object whose ID equals the stored ID only fills
				// the lazy cache silently; a clone always takes the object and raises the event.
				if(!IsClone)
					if(_abstractOperation == value || (_abstractOperation == null && value != null && _abstractOperationID == value.ID && !value.ID.IsNull))
						return;
				// The ID is taken from the new object at assignment time, so a null object resets
				// the ID to EntityID.Null.
				_abstractOperation = value;
				if (_abstractOperation != null)
					_abstractOperationID = _abstractOperation.ID;
				else
					_abstractOperationID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("AbstractOperation"));
			}
		}
		
		/// <summary>
		/// Операция
		/// </summary>
        [EntityExclude()]
		public EntityID AbstractOperationID
		{
			get
			{
				// Syncing from the cached object keeps the ID current if that object received its
				// ID after it was assigned here.
				if (_abstractOperation != null)
					_abstractOperationID = _abstractOperation.ID;
				return _abstractOperationID;
			}
			set
			{ 
				if (_abstractOperationID != value)
				{
					_abstractOperationID = value;
					// Clearing the cache makes the next AbstractOperation read load the object for
					// the new ID.
					_abstractOperation = null;
					// Raised as "AbstractOperation" so bindings to the object property see an ID
					// change too.
					OnPropertyChanged(new PropertyChangedEventArgs("AbstractOperation"));
				}
			}
		}
		
		/// <summary>
		/// Номенклатура
		/// </summary>
		[MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
        [EntityDispositionNull(true)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Dynamic)]
		public Filter Filter
		{
			get
			{
				if (_filter == null && !_filterID.IsNull)
					_filter = (Filter)EntityDomain.GetEntity(typeof(Filter), (EntityID)_filterID);
				return _filter;
			}
			set
			{
				// Same no-op and clone rules as the AbstractOperation setter.
				if (_filter == value)
					return;
				if(!IsClone)
					if(_filter == value || (_filter == null && value != null && _filterID == value.ID && !value.ID.IsNull))
						return;
				_filter = value;
				if (_filter != null)
					_filterID = _filter.ID;
				else
					_filterID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}
		
		/// <summary>
		/// Номенклатура
		/// </summary>
		[EntityExclude()]
		public EntityID FilterID
		{
			get
			{
				// Same sync as AbstractOperationID, so a later ID on the cached Filter is picked
				// up.
				if (_filter != null)
					_filterID = _filter.ID;
				return _filterID;
			}
			set
			{ 
				if (_filterID != value)
				{
					_filterID = value;
					// Clearing the cache makes the next Filter read load the object for the new
					// ID.
					_filter = null;
					// Raised as "Filter" for the same reason as AbstractOperationID.
					OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
				}
			}
		}
		
		/// <summary>
		/// Норма в часах
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		public int EstimationTotal
		{
			get
			{
				return _estimationTotal;
			}
			set
			{ 
				// Equal values raise no event, so repeated writes of the same number do not mark
				// the entity changed.
				if (_estimationTotal != value)
				{
					_estimationTotal = value;
					OnPropertyChanged(new PropertyChangedEventArgs("EstimationTotal"));
				}
			}
		}

		/// <summary>
		/// Стоимость работ
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.Readonly | EntityPropertyVisibilityStyle.Baned)]
		public double EstimationCostTotal
		{
			get
			{
				return _estimationCostTotal;
			}
			set
			{ 
				// The value is compared after rounding to two places, so 10.004 over 10.00 raises
				// no change, while 10.006 stores 10.01.
				if (_estimationCostTotal != Math.Round(value, 2))
				{
					// Rounding happens before storing, so the stored value always has at most two
					// decimal places.
					_estimationCostTotal = Math.Round(value, 2);
					OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
				}
			}
		}

		#endregion
	}
	/// <summary>
	/// Typed wrapper over the base list; each member casts to or from AbstractMaterialCondition
	/// around the untyped List.
	/// </summary>
	public class AbstractMaterialConditionCollection : EntityCollection
	{
		public AbstractMaterialConditionCollection(CollectionState state) : base(state)
		{
		}

		public AbstractMaterialConditionCollection() : base()
		{
		}

		/// <summary>
		/// Tells the base collection which entity type its elements are.
		/// </summary>
		public override Type ElementType()
		{
			return typeof(AbstractMaterialCondition);
		}

		public void Insert(int index, AbstractMaterialCondition value)
		{
			List.Insert(index, value);
		}

		public int Add(AbstractMaterialCondition value)
		{
			// Returns the position at which the list placed the new element.
			return List.Add(value);
		}

		public void Remove(AbstractMaterialCondition value)
		{
			List.Remove(value);
		}

		public AbstractMaterialCondition this[int index]
		{
			get
			{
				return (AbstractMaterialCondition)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(AbstractMaterialCondition value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(AbstractMaterialCondition value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// After the base check, every non-AbstractMaterialCondition value, null included, is
		/// rejected with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is AbstractMaterialCondition))
				throw new ArgumentException("value should be AbstractMaterialCondition for this collection", "value");
		}
	}
}
