using System;
using System.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
	
		/// <summary>
		/// A saved version of an <c>ExportTemplate</c>.
		/// </summary>
		[EntityDescription("Административные")]
		[EntitySkipRefresh]
		[Ralnevio.Jacar.Entity.EntityCollection(typeof(ExportTemplateHistoryCollection))]
		[Ralnevio.Jacar.Entity.EntityNonParameter]
		public class ExportTemplateHistory : EntitySecureBase
		{
			private Ralnevio.Triceps.Core.Entities.ExportTemplate	_exportTemplate;
			private string	_template;
			private string	_icon;
			private bool	_isActive;
			private string	_enabledExpression;
			private string	_visibleExpression;
			private EntityID	_exportTemplateID = EntityID.Null;

			#region Constructors
			/// <summary>
			/// Initializes a new instance of the <c>ExportTemplateHistory</c> class.
			/// </summary>
			/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain"/> object.</param>
			public ExportTemplateHistory(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) {
			}
			#endregion

			#region Properties
			// General properties
			/// <summary>
			/// Возвращает или задает объект для связанного ключа <see cref="Ralnevio.Triceps.Core.Entities.ExportTemplate"/>.
			/// </summary>
			[Ralnevio.Jacar.Data.Mapping.MapIgnore]
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityPropertyDefault(EntityPropertyDefaultStyle.Lazy)]
			[EntityDispositionNull]
			[EntityPropertyReplication(ReplicationDirection.None)]
			public Ralnevio.Triceps.Core.Entities.ExportTemplate	ExportTemplate {
				get {
					// Lazily loads the template by ID on first read; a null ID leaves the property
					// null.
					if(_exportTemplate == null && !_exportTemplateID.IsNull) _exportTemplate = (Ralnevio.Triceps.Core.Entities.ExportTemplate)EntityDomain.GetEntity(typeof(Ralnevio.Triceps.Core.Entities.ExportTemplate), _exportTemplateID);
					return _exportTemplate;
				}
				set {
					if(_exportTemplate == value) return;
					// Assigning the object whose ID is already stored, before it is loaded, is
					// ignored so no change is raised; clones always take the assignment.
					if(!IsClone && _exportTemplate == null && value != null && _exportTemplateID == value.ID && !value.ID.IsNull) return;
					_exportTemplate = value;
					// Keeps the ID in step with the assigned object, resetting it to EntityID.Null
					// when the template is cleared.
					if(_exportTemplate != null) _exportTemplateID = _exportTemplate.ID; else _exportTemplateID = EntityID.Null;
					OnPropertyChanged(new PropertyChangedEventArgs("ExportTemplate"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the ExportTemplateID column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityExclude]
			public EntityID ExportTemplateID {
				get {
					// The loaded template's ID overrides the stored one, so a template saved after
					// linking reports its new ID.
					if(_exportTemplate != null) _exportTemplateID = _exportTemplate.ID;
					return _exportTemplateID;
				}
				set {
					if(_exportTemplateID == value) return;
					_exportTemplateID = value;
					// Dropping the cached object forces the next ExportTemplate read to reload by
					// the new ID.
					_exportTemplate = null;
					// Raises the change under "ExportTemplate" so bindings on the object refresh
					// when only the ID changes.
					OnPropertyChanged(new PropertyChangedEventArgs("ExportTemplate"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the Template column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default)]
			[EntityDispositionType("ntext", SqlDbType.NText)]
			public string Template {
				get {
					return _template;
				}
				set {
					if(_template == value) return;
					_template = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Template"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the Icon column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Default)]
			[EntityDispositionType("ntext", SqlDbType.NText)]
			public string Icon {
				get {
					return _icon;
				}
				set {
					if(_icon == value) return;
					_icon = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Icon"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the IsActive column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityPropertyDefault(EntityPropertyDefaultStyle.Lazy)]
			[EntityDispositionDefault("0")]
			public bool IsActive {
				get {
					return _isActive;
				}
				set {
					if(_isActive == value) return;
					_isActive = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the EnabledExpression column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityDispositionType("Text")]
			public string EnabledExpression {
				get {
					return _enabledExpression;
				}
				set {
					if(_enabledExpression == value) return;
					_enabledExpression = value;
					OnPropertyChanged(new PropertyChangedEventArgs("EnabledExpression"));
				}
			}
			/// <summary>
			/// Gets or sets the value of the VisibleExpression column in the TB_EXPORT_TEMPLATE_HISTORY table.
			/// </summary>
			[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Browsable | EntityPropertyVisibilityStyle.General)]
			[EntityDispositionType("Text")]
			public string VisibleExpression {
				get {
					return _visibleExpression;
				}
				set {
					if(_visibleExpression == value) return;
					_visibleExpression = value;
					OnPropertyChanged(new PropertyChangedEventArgs("VisibleExpression"));
				}
			}
			#endregion
			#region Special properties
			#endregion
			#region Custom properties
			#endregion

			/// <summary>
			/// Evaluates a boolean expression against the document; an empty expression counts as true.
			/// </summary>
			
public static bool EvalueateBoolExpression(IDocument document, string expressionString)
{
    // Null or empty means no condition, so the template is shown or enabled by default.
    if (string.IsNullOrEmpty(expressionString))
        return true;

    Expression extendedExpression = Ralnevio.Jacar.Expressions.Expression.Parse(expressionString);
    // A parse that yields no expression counts as false, so the template is hidden or disabled.
    if (extendedExpression == null)
        return false;

    // Results that are not a boolean, null included, also count as false; for example "1 + 1"
    // gives false, not an error.
    object extendedExpressionResult = extendedExpression.Evaluate(document, null);
    if (!(extendedExpressionResult is bool))
        return false;

    return (bool)extendedExpressionResult;
}

	
		}
}
