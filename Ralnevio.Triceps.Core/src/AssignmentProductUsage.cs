/*
 * Records a product used against an assignment and a material-usage entry, with a two-decimal
 * CustomPrice and a Deleted flag for marking rows. Assignment and MaterialUsage each pair a cached
 * object with an EntityID: the object loads lazily through EntityDomain when only the ID is known,
 * and the ID property reads through the cached object. Setting an ID drops the cached object, so
 * the next read loads the entity for the new ID.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(AssignmentProductUsageCollection))]
	[EntityDescription("СТО")]
	[EntityDispositionSoftDelete()]
	[EntitySkipRefresh()]
	[EntityNonParameter()]
	public class AssignmentProductUsage : ProductItemQuantitiedNullable
	{
		/// <summary>
		/// For each pair, a cached object takes precedence; the ID is used to load the object only
		/// when none is cached.
		/// </summary>
		private Assignment _assignment = null;
		private Ralnevio.Jacar.Entity.EntityID _assignmentID = EntityID.Null;
		private AssignmentMaterialUsage _materialUsage = null;
		private Ralnevio.Jacar.Entity.EntityID _materialUsageID = EntityID.Null;
		/// <summary>
		/// Rounded to two decimals on set; unlike AssignmentProductItem, nothing here recomputes it
		/// from a discount or base price.
		/// </summary>
		private double _customPrice = 0;
		// добавлено для отмечания удаляемых строк с использованными запчастями.
		private bool _deleted = false;

		public AssignmentProductUsage(IEntityDomain entityDomain) : base(entityDomain){}

		/// <summary>
		/// Задание на выполнение работ
		/// </summary>
		[EntityDispositionNull(false)]
		[EntityPropertyReplication(ReplicationDirection.DontDuplicate)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Assignment Assignment
		{
			set
			{
				if (_assignment != value)
				{
					// Skips the set when nothing is cached but the stored ID already matches the
					// incoming non-null ID, so no event fires and the object is loaded by ID
					// later; IsClone bypasses this skip.
					if(IsClone || _assignment != value && !(_assignment == null && value != null && _assignmentID == value.ID && !value.ID.IsNull))
					{
						_assignment = value;
						if(_assignment != null)
							_assignmentID = _assignment.ID;
						else
							_assignmentID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
					}
				}
			}
			get
			{
				// Loads only when no object is cached and the ID is non-null, then caches the
				// result.
				if(_assignment == null && !_assignmentID.IsNull)
					_assignment = (Assignment)EntityDomain.GetEntity(typeof(Assignment), _assignmentID);
				return _assignment;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID AssignmentID
		{
			get
			{
				if(_assignment != null)
					_assignmentID = _assignment.ID;
				return _assignmentID;
			}
			set
			{
				if(_assignmentID != value)
				{
					_assignmentID = value;
					_assignment = null;
					OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
				}
			}
		}

		/// <summary>
		/// Используемый материал
		/// </summary>
		[EntityDispositionNull(false)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public AssignmentMaterialUsage MaterialUsage
		{
			set
			{
				if (_materialUsage != value)
				{
					// Same skip rule and IsClone override as the Assignment setter; null clears
					// the ID to EntityID.Null.
					if(IsClone || _materialUsage != value && !(_materialUsage == null && value != null && _materialUsageID == value.ID && !value.ID.IsNull))
					{
						_materialUsage = value;
						if(_materialUsage != null)
							_materialUsageID = _materialUsage.ID;
						else
							_materialUsageID = EntityID.Null;
						OnPropertyChanged(new PropertyChangedEventArgs("MaterialUsage"));
					}
				}
			}
			get
			{
				if(_materialUsage == null && !_materialUsageID.IsNull)
					_materialUsage = (AssignmentMaterialUsage)EntityDomain.GetEntity(typeof(AssignmentMaterialUsage), _materialUsageID);
				return _materialUsage;
			}
		}

		[EntityExclude()]
		public Ralnevio.Jacar.Entity.EntityID MaterialUsageID
		{
			get
			{
				if(_materialUsage != null)
					_materialUsageID = _materialUsage.ID;
				return _materialUsageID;
			}
			set
			{
				if(_materialUsageID != value)
				{
					_materialUsageID = value;
					// Dropping the cached usage makes the next MaterialUsage read load it by the
					// new ID; the event uses the object property's name.
					_materialUsage = null;
					OnPropertyChanged(new PropertyChangedEventArgs("MaterialUsage"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public double CustomPrice
		{
			set
			{
				// Compared after rounding: setting 10.004 while 10 is stored changes nothing and
				// raises no event.
				if(_customPrice != Math.Round(value, 2))
				{
					_customPrice = Math.Round(value, 2);
					OnPropertyChanged(new PropertyChangedEventArgs("CustomPrice"));
				}
			}
			get
			{
				return _customPrice;
			}
		}

		[EntityDispositionSkip(typeof(AssignmentProductUsage))]
		[EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			// The setter only flips the flag and raises PropertyChanged; it removes nothing
			// itself.
			set
			{
				if(_deleted != value)
				{
					_deleted = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
				}
			}
			get
			{return _deleted;}
		}
	}
}
