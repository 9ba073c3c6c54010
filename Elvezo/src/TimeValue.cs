using System;
using System.Globalization;
using System.Text;
namespace Elvezo
{
	[Serializable]
	public class TimeValue : IComparable
	{
		//some variables
		//hours
        private long _hours;
		//minutes
        private byte _minutes;
		//seconds
        private byte _seconds;
        /// <summary>
        /// Only the four-argument constructor (used by Clone) and FromHours set this. Values built
        /// with the three-argument constructor, including most arithmetic results, have it at zero.
        /// </summary>
        private int _milliseconds;

        public TimeValue(long minutes)
            :
            this((minutes > 0 ? minutes / 60 : 0), (minutes > 0 ? Convert.ToByte(minutes % 60) : (byte)0), 0)
        {
        }

        public TimeValue(long hours, byte minutes, byte seconds)
            : this(hours, minutes, seconds, 0)
        {

        }

        public TimeValue(long hours, byte minutes, byte seconds, int milliseconds)
		{
            // Every constructor ends here, so SetTime's range rules hold for all instances built
            // this way.
            SetTime(hours, minutes, seconds, milliseconds);
		}

        /// <summary>
        /// Adds minutes to total time value
        /// </summary>
        /// <param name="minutes">Minutes to add</param>
        /// <returns>New TimeValue object.</returns>
        public TimeValue AddMinutes(long minutes)
        {
            if (minutes < 0)
                return SubMinutes(-minutes);
            // Minutes carry into hours: 1:50 plus 20 gives h = 1 + 70/60 = 2 and m = 70 % 60 = 10.
            // Seconds are kept and milliseconds are not carried over.
            long h = _hours + (minutes + _minutes) / 60;
            byte m = (byte)((minutes + _minutes) % 60);
            return new TimeValue(h, m, _seconds);
        }
        /// <summary>
        /// Adds hours to total time value
        /// </summary>
        /// <param name="hours">hours to add</param>
        /// <returns>New TimeValue object.</returns>
        public TimeValue AddHours(long hours)
        {
            if (hours < 0)
                return SubHours(-hours);
            // Minutes and seconds are kept unchanged; milliseconds are not carried over.
            long h = _hours + hours;
            if (h < 0) h = 0;
            return new TimeValue(h, _minutes, _seconds);
        }
        /// <summary>
        /// Add seconds to total time value
        /// </summary>
        /// <param name="seconds">seconds to add</param>
        /// <returns>New TimeValue object.</returns>
        public TimeValue AddSeconds(long seconds)
        {
            if (seconds < 0)
                return SubSeconds(-seconds);
            // Whole minutes go through AddMinutes and the remainder becomes the seconds: 0:00:50
            // plus 20 gives s = 70, then AddMinutes(1) and seconds 10.
            long s = _seconds + seconds;
            long m = s / 60;
            byte rs = (byte)(s % 60);
            TimeValue res = AddMinutes(m);
            // res is a fresh instance, so setting its seconds leaves this one unchanged.
            res._seconds = rs;
            return res;
        }

        /// <summary>
        /// Subtract timevalue by minutes
        /// </summary>
        /// <param name="minutes">minutes to subtract</param>
        /// <returns>New TimeValue object</returns>
        public TimeValue SubMinutes(long minutes)
        {
            if (minutes < 0) throw new ArgumentOutOfRangeException("minutes must be more or equal to 0");
            // Works in total minutes and keeps the seconds: 2:10:30 minus 150 gives 130 − 150 =
            // −20, so the result is 0:00:30.
            long m = ((long)_minutes + _hours * 60) - minutes;
            if (m <= 0)
                return new TimeValue(0, 0, _seconds);
            else
                return new TimeValue(m / 60, (byte)(m % 60), _seconds);
        }
        /// <summary>
        /// Subtract timevalue by hours
        /// </summary>
        /// <param name="hours">hours to subtract</param>
        /// <returns>New TimeValue object</returns>
        public TimeValue SubHours(long hours)
        {
            if (hours < 0) throw new ArgumentOutOfRangeException("hours must be more or equal to 0");
            long h = _hours - hours;
            // Only the hours are clamped, so 1:30 minus 3 hours gives 0:30.
            if (h < 0) return new TimeValue(0, _minutes, _seconds);
            return new TimeValue(h, _minutes, _seconds);
        }
        /// <summary>
        /// Subtract timevalue by seconds
        /// </summary>
        /// <param name="seconds">seconds to subtract</param>
        /// <returns>New TimeValue object</returns>
        public TimeValue SubSeconds(long seconds)
        {
            if (seconds < 0) throw new ArgumentOutOfRangeException("seconds must be more or equal to 0");
            // Works in total seconds: 1:00:10 minus 20 gives 3600 + 10 − 20 = 3590, which is 59
            // minutes and 50 seconds, so 0:59:50.
            decimal s = ((_hours * 60 + _minutes) * 60 + _seconds - seconds);
            // Returns the shared Zero instance itself.
            if (s <= decimal.Zero) return Zero;
            // AddMinutes builds a new instance, so the seconds set below never modify Zero.
            TimeValue res=Zero.AddMinutes((long)(s / 60));
            res._seconds = (byte)(s % 60);
            return res;
        }

        /// <summary>
        /// Gets the total minutes for this object
        /// </summary>
        public long WholeMinutes
        {
            get
            {
                // Seconds and milliseconds are not counted.
                return _hours * 60 + _minutes;
            }
        }
        /// <summary>
        /// Gets Minutes value for this object
        /// </summary>
        public byte Minutes
        {
            get
            {
                return _minutes;
            }
        }
        /// <summary>
        /// Gets Hours value for this object
        /// </summary>
        public long Hours
        {
            get
            {
                return _hours;
            }
        }
        /// <summary>
        /// Gets seconds value for this object
        /// </summary>
        public byte Seconds
        {
            get
            {
                return _seconds;
            }
        }
        private void SetTime(long hours, byte minutes, byte seconds, int milliseconds)
        {
            // Seconds above 59 are rejected, while minutes above 59 are folded into hours.
            if (seconds > 59)
            {
                throw new ArgumentOutOfRangeException("SetTime", seconds, "too much seconds");
            }
            if (minutes > 59)
            {
                // Minutes can reach 255 as a byte; 130 adds 2 hours and leaves 10 minutes.
                hours += minutes / 60;
                minutes = Convert.ToByte(minutes % 60);
            }
            // Checked after the minutes are folded, so a negative hour count always throws.
            if (hours < 0) throw new ArgumentOutOfRangeException("hours must be more or equal to 0");
            _seconds = seconds;
            _minutes = minutes;
            _hours = hours;
            _milliseconds = milliseconds;
        }

        /// <summary>
        /// Returns TimeValue in hours
        /// </summary>
        public double ToHours()
        {
            // Fractional hours: 1:30:36 gives 1 + 30/60 + 36/3600 = 1.51.
            return _hours + _minutes / 60.0 + _seconds / 3600.0 + _milliseconds/3600000.0;
        }
        /// <summary>
        /// Returns TimeValue in minutes
        /// </summary>
        public double ToMinutes()
        {
            // Milliseconds are not included.
            return _hours * 60 + _minutes + _seconds / 60.0;
        }
        /// <summary>
        /// Returns TimeValue in hours
        /// </summary>
        public double ToDouble()
        {
            return ToHours();
        }

        /// <summary>
        /// Compares to TimeValue objects
        /// </summary>
        /// <param name="obj">TimeValue to compare to this one</param>
        /// <returns>True if TimeValues are equal, false if not.</returns>
        public override bool Equals(object obj)
        {
            TimeValue value = obj as TimeValue;
            if (value == null) return false;
            if (this == obj) return true;
            // Milliseconds are not compared.
            if (value.Minutes == this.Minutes && value.Hours == this.Hours && value._seconds == this._seconds)
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            return (int)(_hours + _minutes & _seconds);
        }

        /// <summary>
        /// A mutable public static field that SubSeconds, operator - and FromText return directly.
        /// </summary>
        public static TimeValue Zero = new TimeValue(0, 0, 0);

        /// <summary>
        /// ONLY FOR WORKTIME
        /// </summary>
        public static TimeValue FromDateTime(DateTime dateTime)
        {
            // Only the time of day is used, so the date is dropped and hours range from 0 to 23.
            long h = dateTime.Hour;
            byte m = (byte)dateTime.Minute;
            byte s = (byte)dateTime.Second;
            return new TimeValue(h, m, s);
        }

        public static TimeValue FromHours(double hours)
        {
            if (hours < 0)
                throw new ArgumentOutOfRangeException("hours", "hours can't be less than zero");
            // The hours are rounded to five places and then truncated: 1.5 gives h = 1, m =
            // round(0.5 × 60) = 30, s = 0, so 1:30:00.
            long h = (long) Math.Round(hours, 5);
            byte m = (byte)Math.Round((hours - h) * 60, 3);
            byte s = (byte)Math.Round((hours - h - m / 60.0) * 3600, 3);
            double prec = 100000;

            TimeValue t = new TimeValue(h, m, s);
            // The remainder left after whole seconds is truncated to steps of 1/100000 hour (36
            // ms); a remainder of 0.0001 h gives 10 steps, so 360 ms.
            t._milliseconds = (int)((Math.Floor(Math.Max(0,prec*(hours-(h+m/60.0+s/3600.0)))) * 3600000) / prec);
            return t;
        }

        /// <summary>
        /// Create TimeValue from string (FromText(string,null)
        /// </summary>
        /// <param name="value">String to parse</param>
        /// <returns>Created TimeValue</returns>
        public static TimeValue FromText(string value)
        {
            return FromText(value, null);
        }
        /// <summary>
        /// Create TimeValue from string
        /// </summary>
        /// <param name="value">string to parse.</param>
        /// <param name="culture">Culture that supplies the separators; invariant culture if null.</param>
        /// <returns>timeValue</returns>
        public static TimeValue FromText(string value, CultureInfo culture)
        {
            if (culture == null)
                culture = CultureInfo.InvariantCulture;
            // The first character of the culture's time separator and of its decimal separator
            // drive the parse.
            char timeSeperator = culture.DateTimeFormat.TimeSeparator[0];
            // Null, empty and whitespace-only input all give zero.
            if (value == null) return Zero;
            string val = value.Trim();
            int len = val.Length;
            if (len == 0) return Zero;
            int seperatorIndex = val.IndexOf(timeSeperator);
            int decIndex = val.IndexOf(culture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0]);

            if (seperatorIndex == -1)
            {
                if (decIndex == -1)
                {
                    // Without any separator, the last two digits are minutes: "130" gives 1:30 and
                    // "45" gives 0:45. "90" gives 90 minutes, which SetTime folds into 1:30.
                    return len > 2 ? new TimeValue(long.Parse(val.Substring(0, len - 2)), byte.Parse(val.Substring(len - 2)), 0) : new TimeValue(0, byte.Parse(val), 0);
                }
                else
                    return FromHours(double.Parse(val, culture));
            }
            // The input is the separator alone.
            if (len == 1) return Zero;
            // Only one separator is allowed, so "1:30:00" is rejected.
            if (val.LastIndexOf(timeSeperator) != seperatorIndex)
                throw new FormatException("Can't parse input string (" + val + "):invalid format ");
            if (seperatorIndex == 0)
                return new TimeValue(0, byte.Parse(val.Substring(1)), 0);
            if (seperatorIndex == val.Length - 1)
                return new TimeValue(long.Parse(val.Remove(seperatorIndex, 1)), 0, 0);
            string[] vals = val.Split(new [] { timeSeperator }, 2);
            // The minutes part may have at most two characters: "1:5" gives 1:05, and "1:75" gives
            // 2:15 through SetTime.
            if (vals[1].Length > 2) throw new FormatException("Can't parse input string (" + val + "):invalid format ");
            return new TimeValue(long.Parse(vals[0]), byte.Parse(vals[1]), 0);
        }

        public static bool operator ==(TimeValue tk1, TimeValue tk2)
        {
            // The casts to object avoid recursing into this operator. Two nulls are equal, and a
            // null is never equal to an instance.
            if ((object)tk1 == null && (object)tk2 == null) return true;
            return ((object)tk1 != null && tk1.Equals(tk2));
        }

        public static bool operator !=(TimeValue tk1, TimeValue tk2)
        {
            if ((object)tk1 == null && (object)tk2 == null) return false;
            return ((object)tk1 == null || !tk1.Equals(tk2));
        }

        public static TimeValue operator +(TimeValue value1, TimeValue value2)
        {
            if ((value1 == null) || (value2 == null))
                throw new ArgumentNullException("value1 or value2", "Can't add TimeValue and null");

            // Each step carries into the next unit: 0:50:40 + 0:20:30 gives 0:51:10 after the
            // seconds and 1:11:10 after the minutes. Milliseconds of both operands are dropped.
            TimeValue val = value1.AddSeconds(value2.Seconds);
            val = val.AddMinutes(value2.Minutes);
            val = val.AddHours((long)value2.Hours);
            return val;
        }

        public static TimeValue operator -(TimeValue value1, TimeValue value2)
        {
            if ((value1 == null) || (value2 == null))
                throw new ArgumentNullException("value1 or value2", "Can't sub TimeValue and null");
            // Borrows unit by unit, and a negative hour count clamps to Zero: 1:10:05 − 0:20:10
            // gives sec = −5 → 55, min = −11 → 49, h = 0, so 0:49:55.
            long sec = value1.Seconds - value2.Seconds;
            long min = value1.Minutes - value2.Minutes;
            long h = value1.Hours - value2.Hours;
            if (sec < 0)
            {
                sec += 60;
                min--;
            }
            if (min < 0)
            {
                min += 60;
                h--;
            }
            if (h < 0)
                return Zero;
            return new TimeValue(h, (byte)min, (byte)sec);
        }

        public static TimeValue operator *(TimeValue tv, double coeff)
        {
            if (tv == null)
                throw new ArgumentNullException("tv1", "can't multiply null to double");
            // Works through fractional hours, so the result may carry milliseconds, and a negative
            // coefficient makes FromHours throw. For example, 1:30 × 2 gives 3.0 hours, which is
            // 3:00.
            return TimeValue.FromHours(tv.ToDouble() * coeff);
        }

        public static TimeValue operator *(double coeff, TimeValue tv)
        {
            if (tv == null)
                throw new ArgumentNullException("tv1", "can't multiply null to double");
            return TimeValue.FromHours(tv.ToDouble() * coeff);
        }

        public static TimeValue operator /(TimeValue tv, double number)
        {
            if (number <= 0)
                throw new ArgumentOutOfRangeException("number must be more than 0");
            if (tv == null)
                throw new ArgumentNullException("tv", "Can't divide null TimeValue to anything");
            // The positive-divisor check comes first, so a zero or negative number throws
            // ArgumentOutOfRangeException even when tv is null.
            return FromHours(tv.ToDouble() / number);
        }

        public static DateTime operator +(DateTime value1, TimeValue value2)
        {
            if ((value1 == null) || (value2 == null))
                throw new ArgumentNullException("value1 or value2", "Can't add TimeValue and null");
            // The fractional hours from ToHours include seconds and milliseconds.
            return value1.AddHours(value2.ToHours());
        }

        public static DateTime operator -(DateTime value1, TimeValue value2)
        {
            if ((value1 == null) || (value2 == null))
                throw new ArgumentNullException("value1 or value2", "Can't add TimeValue and null");
            return value1.AddHours(-value2.ToHours());
        }

        public static bool operator <(TimeValue tv1, TimeValue tv2)
        {
            // Compares fractional hours, so milliseconds take part even though Equals ignores
            // them.
            return tv2.ToDouble() - tv1.ToDouble() > 0 ? true : false;
        }
        public static bool operator >(TimeValue tv1, TimeValue tv2)
        {
            // Implemented by swapping the operands of <, and >= does the same with <=.
            return tv2 < tv1;
        }
        public static bool operator <=(TimeValue tv1, TimeValue tv2)
        {
            return tv2.ToDouble() - tv1.ToDouble() >= 0 ? true : false;
        }
        public static bool operator >=(TimeValue tv1, TimeValue tv2)
        {
            return tv2 <= tv1;
        }


        /// <summary>
        /// Returns hours and minutes separated by the current culture's time separator
        /// </summary>
        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            string timeSep = ci.DateTimeFormat.TimeSeparator;
            StringBuilder result = new StringBuilder();
            // Gives unpadded hours and two-digit minutes, e.g. "5:07" with a colon separator;
            // seconds and milliseconds are omitted.
            result.AppendFormat("{0}{1}{2:d2}", _hours, timeSep, _minutes);
            return result.ToString();
        }
        public string FullString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            string timeSep = ci.DateTimeFormat.TimeSeparator;
            StringBuilder result = new StringBuilder();
            // The seconds use the culture separator, but the millisecond separator is always a
            // period; milliseconds are padded to at least two digits, e.g. "5:07:03.360".
            result.AppendFormat("{0}{1}{2:d2}{1}{3:d2}.{4:d2}", _hours, timeSep, _minutes, _seconds,_milliseconds);
            return result.ToString();
        }
        /// <summary>
        /// Returns new TimeValue object, which is a copy of current TimeValue
        /// </summary>
        /// <returns>New TimeValue object</returns>
        public TimeValue Clone()
        {
            // Unlike the arithmetic methods, this keeps the milliseconds.
            return new TimeValue(_hours, _minutes, _seconds, _milliseconds);
        }

		#region IComparable Members

		public int CompareTo(object obj)
		{
			TimeValue item = obj as TimeValue;
			// A null or non-TimeValue argument sorts before this instance.
			if (item == null) return 1;
			return this.ToDouble().CompareTo(item.ToDouble());
		}

		#endregion
	}
}
