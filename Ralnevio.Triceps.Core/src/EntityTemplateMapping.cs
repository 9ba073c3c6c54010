/*
 * Entity tying a template field name to an expression string and to a RelationProtoType, with an
 * active flag. The RelationProtoType reference pairs an object with its ID. The object is loaded
 * lazily through EntityDomain from the ID, and setting the ID drops the cached object. Both paths
 * raise the change event named RelationProtoType.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Used for storing mapping of template's placeholders to values.
	/// </summary>
	[EntityDefaultProperty("FieldName")]
	[EntityNonParameter]
	[EntityCollection(typeof(EntityTemplateMappingCollection))]
	public class EntityTemplateMapping : TricepsEntityBase
	{
		// Fields.
		private bool _isActive = true;
		private string _expression;
		private string _fieldName;
		private RelationProtoType _relationProtoType;
		private EntityID _relationProtoTypeID = EntityID.Null;
		// Constructor.
		public EntityTemplateMapping(IEntityDomain entityDomain) : base(entityDomain) {}
		// Properties.
		#region IsActive
		[EntityDispositionType("tinyint")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		[EntityDispositionDefault("1")]
		[EntityDispositionIndex]
		public bool IsActive
		{
			// New mappings start active, which matches the column default of 1 given by
			// EntityDispositionDefault; the flag is stored as tinyint.
			get { return _isActive; }
			set {
				if (_isActive == value)
					return;
				_isActive = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsActive"));
			}
		}
		#endregion
		#region Expression
		/// <summary>
		/// The expression is stored as given, with column type Text; this class never parses or
		/// checks it.
		/// </summary>
		[EntityDispositionType("Text")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public string Expression
		{
			get { return _expression; }
			set {
				if (_expression == value)
					return;
				_expression = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Expression"));
			}
		}
		#endregion
		#region FieldName
		/// <summary>
		/// FieldName is the default property named in EntityDefaultProperty, and unlike Expression
		/// it carries no SimpleData default attribute.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public string FieldName
		{
			get { return _fieldName; }
			set {
				if (_fieldName == value)
					return;
				_fieldName = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FieldName"));
			}
		}
		#endregion
		#region RelationProtoType
		/// <summary>
		/// The replication direction is set to None for this reference only, unlike the other
		/// properties of this entity.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public RelationProtoType RelationProtoType
		{
			get {
				if (_relationProtoType == null && !_relationProtoTypeID.IsNull)
					_relationProtoType = EntityDomain.GetRelationProtoType(_relationProtoTypeID);
				return _relationProtoType;
			}
			set {
				// Returns early for the same reference. It also returns early when nothing is
				// cached and value has a non-null ID equal to the stored one. Then no change event
				// fires, and the object is loaded by ID on a later read.
				if (_relationProtoType == value || (_relationProtoType == null && value != null && _relationProtoTypeID == value.ID && !value.ID.IsNull))
					return;
				_relationProtoType = value;
				if (_relationProtoType != null)
					_relationProtoTypeID = _relationProtoType.ID;
				else
					_relationProtoTypeID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RelationProtoType"));
			}
		}
		[EntityExclude]
		public EntityID RelationProtoTypeID
		{
			get {
				if (_relationProtoType != null)
					_relationProtoTypeID = _relationProtoType.ID;
				return _relationProtoTypeID;
			}
			set {
				if (_relationProtoTypeID == value)
					return;
				_relationProtoTypeID = value;
				// Dropping the cached object makes the next RelationProtoType read fetch the
				// entity for the new ID.
				_relationProtoType = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RelationProtoType"));
			}
		}
		#endregion
	}
}
