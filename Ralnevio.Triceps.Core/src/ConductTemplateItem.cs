/*
 * Holds one line of a conduct template: the name of a target property (Field) together with the
 * text of a value expression, plus a result type and result value that are excluded from mapping
 * and only live in memory. The owning ConductTemplate is held two ways, as a cached object and as
 * its EntityID, and the two are kept in step by the paired properties. Field and PropertyInfo
 * share _field: setting PropertyInfo copies the property's name into it, and setting Field drops
 * any cached PropertyInfo. Every setter ignores a value equal to the current one and otherwise
 * raises PropertyChanged.
 */
using System;
using System.Reflection;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(ConductTemplateItemCollection))]
	[EntityNonParameter]
	[EntitySkipRefresh]
	[EntityDefaultProperty("Field")]
	[EntityDispositionSoftDelete]
	[EntityReplication(400)]
	public class ConductTemplateItem : EntitySecureBase
	{
		[MapIgnore]
		public bool IsDeserialized = false;

		#region Fields
		private ConductTemplate			_ConductTemplate;
		private PropertyInfo			_propertyInfo;
		private string					_field;
		private string					_valueExpression;

		/// <summary>
		/// Starts as EntityID.Null so the ConductTemplate getter has nothing to load until an ID or
		/// a template is assigned.
		/// </summary>
		private EntityID				_ConductTemplateID = EntityID.Null;

		private System.Type				_expressionType;
		private object					_expressionValue;
		#endregion


		public ConductTemplateItem(IEntityDomain entityDomain) : base(entityDomain)
		{}

		#region Properties
		/// <summary>
		/// Шаблон проводки
		/// </summary>
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public ConductTemplate ConductTemplate
		{
			get	{ 
				// Loads the template from EntityDomain only on first read, and only when an ID is
				// known. The result is cached, so later reads return the same instance until
				// ConductTemplateID is changed.
				if (_ConductTemplate == null && !_ConductTemplateID.IsNull) 
					_ConductTemplate = (ConductTemplate)EntityDomain.GetEntity(typeof(ConductTemplate), _ConductTemplateID);
				return _ConductTemplate; 
			}
			set 
			{
				// Returns early for the same instance. Outside a clone, it also returns early when
				// nothing is cached yet and the incoming template carries the stored non-null ID,
				// which avoids a change event for what is only the loaded form of the same record.
				if ((_ConductTemplate == value) || (!IsClone && ((_ConductTemplate == null && value != null && _ConductTemplateID == value.ID && !value.ID.IsNull)))) return;
				_ConductTemplate = value; 
				_ConductTemplateID = _ConductTemplate == null ? EntityID.Null : _ConductTemplate.ID;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ConductTemplate"));
			}
		}

		/// <summary>
		/// Шаблон проводки
		/// </summary>
		[EntityExclude]
		public EntityID ConductTemplateID
		{
			get 
			{ 
				// Refreshes the stored ID from the cached template, so an ID the template gained
				// after assignment is picked up here.
				if (_ConductTemplate != null)
					_ConductTemplateID = _ConductTemplate.ID;

				return _ConductTemplateID; 
			}
			set
			{
				if (value == _ConductTemplateID) return;
				_ConductTemplateID = value;
				// Drops the cached template so the next ConductTemplate read loads the record for
				// the new ID. The event uses the name "ConductTemplate", not "ConductTemplateID".
				_ConductTemplate = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ConductTemplate"));
			}	
		}

		/// <summary>
		/// Свойство объекта, которое выбрано для вычисления шаблоном проводки.
		/// </summary>
		[MapIgnore]
		[EntityExclude]
		public PropertyInfo PropertyInfo
		{
			set
			{
				if(_propertyInfo == value)
					return;

				_propertyInfo = value;
				if(_propertyInfo != null)
				{
					// Writes the backing field directly rather than through Field, so no "Field"
					// event is raised and the Field setter does not clear _propertyInfo.
					_field = _propertyInfo.Name;
				}
				else
				{
					_field = null; 
				}

				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PropertyInfo"));
			}
		}

		/// <summary>
		/// Наименование свойства.
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenAll)]
		public string Field
		{
			get{ return _field; }
			set
			{
				if(_field == value)
					return;

				_field = value;
				// A new name no longer matches the cached PropertyInfo, so that reference is
				// dropped.
				_propertyInfo = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Field"));
			}

		}

		/// <summary>
		/// Выражение значения формульное поля.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible)]
		[EntityDispositionType("ntext", System.Data.SqlDbType.NText)]
		public string ValueExpression
		{
			get{ return _valueExpression; }
			set
			{
				if(_valueExpression == value)
					return;

				_valueExpression = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ValueExpression"));
			}

		}

		/// <summary>
		/// Тип значения результата выполнения формулы.
		/// </summary>
		[EntityExclude]
		[MapIgnore]
		public System.Type ExpressionType
		{
			get{ return _expressionType; }
			set
			{
				if(_expressionType == value)
					return;

				_expressionType = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpressionType"));
			}

		}

		/// <summary>
		/// Значение результата выполнения формулы.
		/// </summary>
		[EntityExclude]
		[MapIgnore]
		public object ExpressionValue
		{
			get{ return _expressionValue; }
			set
			{
				// The comparison is on object references, so re-assigning an equal boxed value
				// such as the number 5 still counts as a change and raises the event.
				if(_expressionValue == value)
					return;

				_expressionValue = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpressionValue"));
			}

		}
		#endregion
	}
}
