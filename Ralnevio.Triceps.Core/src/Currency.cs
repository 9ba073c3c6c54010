/*
 * Reference entity for a currency that holds a name, a code, a numeric coefficient and a free-text
 * comment; each setter raises the change event only when the value actually differs.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDefaultProperty("Name")]
	[EntityDescription("Административные")]
	[EntityReplication(-1)]
	[EntityCollection(typeof(CurrencyCollection))]
	public class Currency : EntityAuditedBase
	{
		// Fields.
		private string _name;
		private string _code;
		private double _coefficient;
		private string _comment;
		// Constructors.
		protected Currency() {}
		/// <summary>
		/// The public constructor binds the currency to an entity domain; the parameterless one is
		/// protected, so outside code must supply a domain.
		/// </summary>
		public Currency(IEntityDomain entityDomain) : base(entityDomain) {}
		#region Name
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public string Name
		{
			get { return _name; }
			set {
				// String == compares contents, so assigning an equal name raises no
				// PropertyChanged.
				if (_name == value)
					return;
				_name = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}
		#endregion
		#region Code
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public string Code
		{
			get { return _code; }
			set {
				if (_code == value)
					return;
				_code = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
			}
		}
		#endregion
		#region Coefficient
		/// <summary>
		/// The column type is decimal(24,2) while the property is a double. The setter compares
		/// exact doubles and does not round to two places, so 1.004 and 1.0 count as different
		/// values here.
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public double Coefficient
		{
			get { return _coefficient; }
			set {
				if (_coefficient == value)
					return;
				_coefficient = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Coefficient"));
			}
		}
		#endregion
		#region Comment
		/// <summary>
		/// The column length is set to 4000 by the attribute; the setter itself does not check the
		/// length.
		/// </summary>
		[EntityDispositionLength(4000)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public string Comment
		{
			get { return _comment; }
			set {
				if (_comment == value)
					return;
				_comment = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}
		#endregion
	}
}
