/*
 * Holds one custom value that can take several forms: a TypeOfCustomValue field and one backing
 * field each for int, double, date, text and media values. Each setter returns early when the new
 * value equals the stored one, so PropertyChanged is raised only on a real change. Subclasses must
 * supply the IEntityDomain that the base entity takes.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	public abstract class AbstractPropertyValue : EntitySecureBase
	{
		#region Constructors

		protected AbstractPropertyValue(IEntityDomain entityDomain) : base(entityDomain) { }

		#endregion

		#region Properties

		private TypeOfCustomValue _typeOfCustomValue;
		private int _intValue;
		private double _doubleValue;
		/// <summary>
		/// Starts at 1900-01-01, the same date given to MapNullValue on DateTimeValue.
		/// </summary>
		private DateTime _dateTimeValue = new DateTime(1900, 1, 1);
		private string _stringValue;
		private string _mediaValue;

		[
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible),
			EntityDispositionDefault("0"),
			EntityDispositionIndex,
			EntityDispositionNull(false)
		]
		public TypeOfCustomValue TypeOfCustomValue
		{
			get
			{
				return _typeOfCustomValue;
			}
			set
			{
				if (_typeOfCustomValue == value)
					return;

				_typeOfCustomValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TypeOfCustomValue"));
			}
		}

		public int IntValue
		{
			get
			{
				return _intValue;
			}
			set
			{
				if (_intValue == value)
					return;

				_intValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IntValue"));
			}
		}

		[EntityDispositionType("decimal(24,5)")]
		public double DoubleValue
		{
			get
			{
				return _doubleValue;
			}
			set
			{
				// The incoming value is rounded to 5 decimals before the compare, to match the
				// decimal(24,5) column. For example, after 1.234567 is stored as 1.23457, setting
				// 1.234571 rounds to the same number and raises no event.
				if (_doubleValue == Math.Round(value, 5))
					return;

				// Stores the rounded value, so the getter returns only what the column can hold.
				_doubleValue = Math.Round(value, 5);
				OnPropertyChanged(new PropertyChangedEventArgs("DoubleValue"));
			}
		}

		[
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible),
            MapNullValue("01/01/1900", typeof(System.DateTime))
        ]
		public DateTime DateTimeValue
		{
			get
			{
				return _dateTimeValue;
			}
			set
			{
				if (_dateTimeValue == value)
					return;

				_dateTimeValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeValue"));
			}
		}

		[
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible),
			EntityDispositionType("Text")
		]
		public string StringValue
		{
			get
			{
				return _stringValue;
			}
			set
			{
				if (_stringValue == value)
					return;

				_stringValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("StringValue"));
			}
		}

		[
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible),
			EntityDispositionType("ntext")
		]
		public string MediaValue
		{
			get
			{
				return _mediaValue;
			}
			set
			{
				if (_mediaValue == value)
					return;

				_mediaValue = value;
				OnPropertyChanged(new PropertyChangedEventArgs("MediaValue"));
			}
		}
		#endregion
	}
}
