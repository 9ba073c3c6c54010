/*
 * Stores a code string linked to another entity, which it tracks by type name and ID. The
 * referenced entity is loaded lazily through EntityDomain.GetReference and cached. The Reference
 * setter keeps the cached object, ID and type name in step, and the ReferenceID setter drops the
 * cache. IsDefault compares the code with a Product's or Agent's own Barcode, or copies it there.
 * Every setter raises PropertyChanged only when the value actually changes.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
	[Ralnevio.Jacar.Entity.EntityReplication(101)]
	[Ralnevio.Jacar.Entity.EntityCollection(typeof(BarcodeCollection))]
	public class Barcode : EntityAuditedBase
	{
		/// <summary>
		/// Cached referenced object; may be null while _referenceID still names an entity that has
		/// not been loaded yet.
		/// </summary>
		private TricepsEntityBase _reference;
		private EntityID _referenceID = EntityID.Null;

		protected Barcode()
		{
		}

		public Barcode(Ralnevio.Jacar.Entity.IEntityDomain entityDomain)
			:
			base(entityDomain)
		{
		}

		/// <summary>
		/// Type name passed with _referenceID to GetReference; for an IHiddenEntity it is the base
		/// type's name.
		/// </summary>
		private string  _referenceType;
		[Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Hidden)]
		[Ralnevio.Jacar.Entity.EntityPropertyReplication(0)]
		public string ReferenceType
		{
			get { return _referenceType; }
			set
			{
				if (_referenceType == value) return;
				_referenceType = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReferenceType"));
			}
		}
		[Ralnevio.Jacar.Entity.EntityExclude()]
		[Ralnevio.Jacar.Entity.EntityPropertyReplication(0)]
		public EntityID ReferenceID
		{
			get
			{
				// A loaded object's current ID overrides the stored one; if that ID is null but
				// Original.ID is not, the original ID is returned instead.
				if (_reference != null)
				{
					_referenceID = _reference.ID;
					if (_referenceID.IsNull && !_reference.Original.ID.IsNull)
					{
						_referenceID = _reference.Original.ID;
					}
				}
				return _referenceID;
			}
			set
			{
				if (_referenceID == value) return;
				_referenceID = value;
				// Clearing the cached object makes the next Reference read load the entity for the
				// new ID.
				_reference = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reference"));
			}
		}

		[Ralnevio.Jacar.Entity.EntityPropertyDefault()]
		[Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Hidden)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		public TricepsEntityBase Reference
		{
			get
			{
				// Loads only when nothing is cached and an ID is set; if the lookup yields null,
				// it is retried on the next read.
				if (_reference == null && !_referenceID.IsNull)
					_reference = EntityDomain.GetReference(_referenceType, _referenceID);					

				return _reference;
			}
			set
			{
				if (_reference == value) return;
				_reference = value;
				// Assigning null clears both the ID and the type name, so the Reference getter
				// will not try to reload.
				if (_reference != null)
					_referenceID = _reference.ID;
				else
					_referenceID = EntityID.Null;

				if (_reference == null)
					_referenceType = null;
				else
				{
					// For example, a hidden subclass of Product that implements IHiddenEntity is
					// stored as "Product", so ReferenceType still matches the checks in IsDefault.
					_referenceType =
						_reference is IHiddenEntity ?
							_reference.GetType().BaseType.Name :
							_reference.GetType().Name;
				}
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reference"));
			}
		}

		private string _code = "";
		[Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Hidden)]
		[Ralnevio.Jacar.Entity.EntityDispositionLength(255)]
		[Ralnevio.Jacar.Entity.EntityPropertyDefault()]
		public string Code
		{
			get { return _code; }
			set
			{
				if (_code == value) return;
				_code = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
			}
		}

		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[Ralnevio.Jacar.Entity.EntityDispositionSkip()]
		[Ralnevio.Jacar.Entity.EntityPropertyDefault()]
		[Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Hidden)]
		public bool IsDefault
		{
			get
			{
				// Reading Reference here may trigger the lazy load; the result is true only for a
				// Product or Agent whose Barcode matches _code under OemUtils.IsEqualOem.
				if (ReferenceType == typeof(Product).Name)
				{
					Product product = Reference as Product;
					return (product != null) && OemUtils.IsEqualOem(_code, product.Barcode);
				}
				else if (ReferenceType == typeof(Agent).Name)
				{
					Agent agent = Reference as Agent;
					return (agent != null) && OemUtils.IsEqualOem(_code, agent.Barcode);
				}
				return false;
			}
			set
			{
				// Assigning false does nothing; assigning true copies the normalized code,
				// skipping an empty code or a missing owner, and raises the event in either case.
				if (value)
				{
					if(ReferenceType == typeof(Product).Name)
					{
						Product product = Reference as Product;
						if(product != null && !string.IsNullOrEmpty(_code))
						{
							product.Barcode = OemUtils.NormalizeOem(_code);
						}
					}
					if (ReferenceType == typeof(Agent).Name)
					{
						Agent agent = Reference as Agent;
						if (agent != null && !string.IsNullOrEmpty(_code))
						{
							agent.Barcode = OemUtils.NormalizeOem(_code);
						}
					}
					
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsDefault"));
				}
			}
		}

		/// <summary>
		/// Starts as an empty string rather than null, as _code does.
		/// </summary>
		private string _comment = "";
		[Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Hidden)]
		[Ralnevio.Jacar.Entity.EntityDispositionLength(4000)]
		[Ralnevio.Jacar.Entity.EntityPropertyDefault()]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (_comment == value) return;
				_comment = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}
	}
}
