using System;
using System.ComponentModel;
using System.Globalization;

namespace Elvezo
{
    /// <summary>
    /// Converts TimeValue to and from text such as "1:30", for the designer and property grids.
    /// Both directions use the given culture's time separator, or the current culture's when none
    /// is given, so text written by ConvertTo reads back with ConvertFrom.
    /// </summary>
    public class TimeValueConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Parses with TimeValue.FromText: "h:mm", "hmm" or decimal hours. Empty text gives Zero; bad
        /// text throws FormatException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
                return TimeValue.FromText(text, culture ?? CultureInfo.CurrentCulture);
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Writes hours and two-digit minutes, as TimeValue.ToString does; a null value gives "".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && (value == null || value is TimeValue))
            {
                TimeValue time = (TimeValue)value;
                if (time == null)
                    return "";
                if (culture == null || culture == CultureInfo.CurrentCulture)
                    return time.ToString();
                return String.Format(culture, "{0}{1}{2:d2}", time.Hours, culture.DateTimeFormat.TimeSeparator, time.Minutes);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
