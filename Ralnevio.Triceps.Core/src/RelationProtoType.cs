/*
 * Stores an audited relation prototype: type names, flags, two optional condition expressions, a
 * lazily resolved RelationType reference and a lazily loaded collection of EntityTemplateMapping
 * items. Each setter returns early on an unchanged value and otherwise raises PropertyChanged,
 * named after the property except RelationTypeID, which reports RelationType. RelationType and
 * RelationTypeID share one pair of fields, with the object fetched from EntityDomain on first read
 * when only the ID is known. IsVisible and IsEnabled pass a document and the matching expression
 * to a static evaluator that treats an empty expression as true.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Expressions;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Prototype of relation between referenced document (FromDoc) and
	/// referencing document (ToDoc) of specified entity.
	/// </summary>
	[EntityDefaultProperty("Name")]
	[EntityDescription("Административные")]
	[EntityJournal]
	[EntityReplication(36)]
	[EntityNonParameter]
	[EntityCollection(typeof(RelationProtoTypeCollection))]
	[EntityDispositionSoftDelete]
    public class RelationProtoType : EntityAuditedBase
	{
		public RelationProtoType(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#region Definition
		#region Name
		/// <summary>
		/// Starts as an empty string rather than null, unlike the other text fields, so Name never
		/// reads as null before it is first set.
		/// </summary>
		private string _name = "";

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityDispositionLength(300)]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ( this._name == value ) return;
				this._name = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Name" ) );
			}
		}
		#endregion

		#region Comment
		private string _comment;
		/// <summary>
		/// Comments and notes are very important in this version of design.
		/// Many system functions are based on non-formal information
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
				return this._comment;
			}
			set
			{
				if ( this._comment == value ) return;
				this._comment = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Comment" ) );
			}
		}
		#endregion

		#region RelationType
		/// <summary>
		/// The cached object and its ID are kept in step: either can be set alone and the other is
		/// derived on demand, while a null object with EntityID.Null means no relation type.
		/// </summary>
		private RelationType _relationType = null;
		private EntityID _relationTypeID = EntityID.Null;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionNull(false)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		public RelationType RelationType
		{
			get
			{
				// Asks the domain only when an ID is known but nothing is cached yet, so the
				// lookup happens once; with a null ID the getter returns null without any lookup.
				if ( this._relationType == null && !this._relationTypeID.IsNull )
					this._relationType = this.EntityDomain.GetRelationType( this._relationTypeID );

				return this._relationType;
			}
			set
			{
				// Skips the update when the same instance is passed, or when nothing is cached and
				// the incoming object carries the already stored non-null ID; for example, after
				// RelationTypeID is set to 7, assigning an object whose ID is 7 neither caches
				// that object nor fires an event.
				if ( this._relationType == value ||
					this._relationType == null && value != null && this._relationTypeID == value.ID && !value.ID.IsNull ) return;
				this._relationType = value;

				// Keeps the ID in step with the object; assigning null clears both fields.
				if ( this._relationType != null )
					this._relationTypeID = this._relationType.ID;
				else
					this._relationTypeID = EntityID.Null;

				OnPropertyChanged( new PropertyChangedEventArgs( "RelationType" ) );
			}
		}

		[EntityExclude]
		public EntityID RelationTypeID
		{
			get
			{
				// Re-reads the ID from a cached object on every access, so an ID given to that
				// object after it was cached is still picked up.
				if ( this._relationType != null )
					this._relationTypeID = this._relationType.ID;
				return this._relationTypeID;
			}
			set
			{
				// Dropping the cached object forces the next RelationType read to load the entity
				// for the new ID through the domain.
				if ( this._relationTypeID == value ) return;
				this._relationTypeID = value;
				this._relationType = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "RelationType" ) );
			}
		}

		#endregion

		#region FromType
		private string _fromType;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityDispositionLength(100)]
		public string FromType
		{
			get
			{
				return this._fromType;
			}
			set
			{
				if ( this._fromType == value ) return;
				this._fromType = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "FromType" ) );
			}
		}
		#endregion

		#region ToType
		private string _toType;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityDispositionLength(100)]
        public string ToType
		{
			get
			{
				return this._toType;
			}
			set
			{
				if ( this._toType == value ) return;
				this._toType = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "ToType" ) );
			}
		}
		#endregion

		#region IsDefault
		private bool _isDefault = false;
		/// <summary>
		/// Then this prototype will be applied at default.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityDispositionDefault("0")]
		public bool IsDefault
		{
			get
			{
				return this._isDefault;
			}
			set
			{
				if ( this._isDefault == value ) return;
				this._isDefault = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "IsDefault" ) );
			}
		}
		#endregion

		#region IsActive
		private bool _isActive = false;
		/// <summary>
		/// Sometimes the same mapping should not be added automatically other conditions
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		[EntityDispositionDefault("0")]
		public bool IsActive
		{
			get
			{
				return this._isActive;
			}
			set
			{
				if ( this._isActive == value ) return;
				this._isActive = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "IsActive" ) );
			}
		}
		#endregion

		#region EnabledExpression
		private string _enabledExpression;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionType("Text")]
		public string EnabledExpression
		{
			get
			{
				return this._enabledExpression;
			}
			set
			{
				if ( this._enabledExpression == value ) return;
				this._enabledExpression = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "EnabledExpression" ) );
			}
		}
		#endregion

		#region VisibleExpression
		private string _visibleExpression;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionType("Text")]
		public string VisibleExpression
		{
			get
			{
				return this._visibleExpression;
			}
			set
			{
				if ( this._visibleExpression == value ) return;
				this._visibleExpression = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "VisibleExpression" ) );
			}
		}
		#endregion

		#region Items
		private EntityTemplateMappingCollection _items;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapCollection]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore]
		public EntityTemplateMappingCollection Items
		{
			get
			{
				// Created on first access: a new entity with a null ID, or a clone, gets an empty
				// collection instead of a domain query; otherwise the items are fetched through
				// EntityDomain for this instance.
				if ( this._items == null ) 
				{
					if ( this.ID.IsNull || this.IsClone ) this._items = new EntityTemplateMappingCollection();
					else this._items = this.EntityDomain.EntityTemplateMappingItems( this );
					// Tracking and the back-reference to this prototype through the
					// RelationProtoType property are configured once, right after the collection
					// is created and before it is first returned.
					this._items.TrackingAll = true;
					this._items.SetRelation( typeof( EntityTemplateMapping ), "RelationProtoType", this );
				}
				return this._items;
			}
		}
		#endregion

		/// <summary>
		/// Returns true for a null or empty expression, so an unset condition allows. Otherwise it
		/// returns true only when the parsed expression, evaluated against the document, yields
		/// boolean true. A failed parse that returns null, a non-boolean result such as 1, or false
		/// all give false.
		/// </summary>
		public static bool EvalueateBoolExpression( IDocument document, string expressionString )
		{
			if ( expressionString == null || expressionString.Length == 0 )
				return true;

			Expression e = Expression.Parse( expressionString );

			if ( e == null )
				return false;

			object res = e.Evaluate( document, null );
			if ( !( res is bool ) )
				return false;
			if ( !(bool)res )
				return false;

			return true;
		}

		/// <summary>
		/// A null or empty VisibleExpression makes the prototype visible for any document.
		/// </summary>
		public bool IsVisible( IDocument document )
		{
			return EvalueateBoolExpression( document, this.VisibleExpression );
		}

		/// <summary>
		/// A null or empty EnabledExpression makes the prototype enabled for any document.
		/// </summary>
		public bool IsEnabled( IDocument document )
		{
			return EvalueateBoolExpression( document, this.EnabledExpression );
		}

		#region ProtoTypeType
		/// <summary>
		/// Defaults to CreateBasedOn in memory, and the attributes map it as a non-null int column
		/// with default 0.
		/// </summary>
		private RelationProtoTypeType _protoTypeType = RelationProtoTypeType.CreateBasedOn;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browse | EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Change)]
		[EntityDispositionNull(false)]
		[EntityDispositionType("int")]
		[EntityDispositionDefault("0")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Unique)]
		public RelationProtoTypeType ProtoTypeType
		{
			get
			{
				return this._protoTypeType;
			}
			set
			{
				if ( this._protoTypeType == value ) return;
				this._protoTypeType = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "ProtoTypeType" ) );
			}
		}
        #endregion
		#endregion
    }
}
