/*
 * Describes a price-list product with a name, an OEM number, a barcode, a comment and an active
 * flag. FullName is not stored: it is built on each read from OEM, Name and Comment, and ToString
 * returns it, so display text always follows those three properties. Each stored property has a
 * setter that returns on an unchanged value and otherwise raises PropertyChanged under its own
 * name.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Юридический прайс-лист
	/// </summary>
	[Obsolete]
	[EntityCollection(typeof(LegalProductCollection))]
	[EntityDefaultProperty("Name")]
	[EntityReplication(7)]
	[EntityDescription("1C")]
	public class LegalProduct : EntityAuditedBase
	{
		/// <summary>
		/// Полное наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[MapIgnore()]
		[EntityPropertyReplication(ReplicationDirection.OutgoingOnly)]
		[EntityDispositionSkip()]
		public string FullName
		{
			// Joins OEM, Name and Comment in that order with single spaces and skips parts that
			// are null or empty, so no leading, trailing or doubled spaces appear. For example,
			// OEM "A1", Name "" and Comment "left" give "A1 left", and three empty parts give an
			// empty string.
			get
			{
				string total = "";
				string[] arr = new string[]
				{
					OEM,
					Name,
					Comment
				};
				foreach (string s in arr)
				{
					// Once total holds text, each later non-empty part is added after a space;
					// before that, the first non-empty part becomes total with no separator.
					if (total.Length > 0)
					{
						if (s is object && s.Length > 0)
							total = total + " " + s;
					}
					else if (s is object && s.Length > 0)
						total = s;
				}
				return total;
			}
		}

		/// <summary>
		/// The string fields start empty rather than null, so a new entity has empty text in every
		/// field.
		/// </summary>
		private string _name = "";

		/// <summary>
		/// Наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(200)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityDispositionIndex()]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if (this._name == value)
					return;
				this._name = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
			}
		}

		private string _oem = "";

		/// <summary>
		/// Номенклатурный номер (OEM)
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(50)]
		[EntityDispositionIndex()]
		public string OEM
		{
			get
			{
				return this._oem;
			}
			set
			{
				if (this._oem == value)
					return;
				this._oem = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(OEM)));
			}
		}

		private string _barcode = "";

		/// <summary>
		/// Штрих-код
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(128)]
		public string Barcode
		{
			get
			{
				return this._barcode;
			}
			set
			{
				if (this._barcode == value)
					return;
				this._barcode = value;
				// The change is raised under "Barcode", so listeners bound to Barcode
				// by name are notified.
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Barcode)));
			}
		}

		private string _comment = "";

		/// <summary>
		/// Комментарии
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
				return this._comment;
			}
			set
			{
				if (this._comment == value)
					return;
				this._comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Comment)));
			}
		}

		private bool _active;

		/// <summary>
		/// Доступен для заказа
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		public bool Active
		{
			get
			{
				return this._active;
			}
			set
			{
				if (this._active == value)
					return;
				this._active = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Active)));
			}
		}



		public LegalProduct(IEntityDomain entityDomain) : base(entityDomain)
		{
		}


		/// <summary>
		/// Returns FullName, so an entity whose OEM, Name and Comment are all empty shows as an
		/// empty string.
		/// </summary>
		public override string ToString()
		{
			return FullName;
		}
	}
}
