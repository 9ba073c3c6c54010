using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Converts an <see cref="IndentSize"/> to and from "left; top; right; bottom". Reading accepts
	/// commas as well as semicolons, so both "0,0,0,0" and "2; 2; 2; 2" (the forms used in
	/// DefaultValue attributes) are understood. For the designer it also gives the
	/// four-argument constructor call.
	/// </summary>
	public class IndentSizeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Needs exactly four integers; anything else throws ArgumentException. An empty string
		/// gives the zero indent.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);

			text = text.Trim();
			if (text.Length == 0)
				return new IndentSize();

			string[] parts = text.Split(',', ';');
			if (parts.Length != 4)
				throw new ArgumentException("IndentSize needs four values: left; top; right; bottom", "value");

			int[] values = new int[4];
			for (int i = 0; i < 4; i++)
				values[i] = int.Parse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);

			return new IndentSize(values[0], values[1], values[2], values[3]);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is IndentSize)
			{
				IndentSize indent = (IndentSize)value;

				if (destinationType == typeof(string))
					return string.Format(CultureInfo.InvariantCulture, "{0}; {1}; {2}; {3}",
						indent.Left, indent.Top, indent.Right, indent.Bottom);

				if (destinationType == typeof(InstanceDescriptor))
					return new InstanceDescriptor(
						typeof(IndentSize).GetConstructor(new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) }),
						new object[] { indent.Left, indent.Top, indent.Right, indent.Bottom });
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
