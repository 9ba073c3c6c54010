using System;
using System.Globalization;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Identity of a stored entity: the database key, or Null for an entity that has not been
	/// stored yet. ToString gives the raw key, since the sources format it into their commands.
	/// </summary>
	[Serializable]
	public struct EntityID : IComparable
	{
		private readonly int? _value;

		/// <summary>
		/// The identity of an entity that has no key.
		/// </summary>
		public static readonly EntityID Null = new EntityID(null);

		/// <summary>
		/// A null or DBNull value gives Null. Database keys are integers, so any integral value
		/// is kept as an int, whatever type the reader returned it in.
		/// </summary>
		public EntityID(object value)
		{
			if (value == null || value is DBNull)
				_value = null;
			else if (value is EntityID)
				_value = ((EntityID) value)._value;
			else
				_value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The type of the key in the database.
		/// </summary>
		public static Type UnderlyingType
		{
			get { return typeof(int); }
		}

		public bool IsNull
		{
			get { return _value == null; }
		}

		/// <summary>
		/// The key; reading it from Null throws InvalidOperationException.
		/// </summary>
		public int Value
		{
			get { return _value.Value; }
		}

		public override bool Equals(object obj)
		{
			if (!(obj is EntityID)) return false;
			return _value == ((EntityID) obj)._value;
		}

		public override int GetHashCode()
		{
			return _value == null ? 0 : _value.GetHashCode();
		}

		public static bool operator ==(EntityID left, EntityID right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(EntityID left, EntityID right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Null sorts before every key.
		/// </summary>
		public int CompareTo(object obj)
		{
			EntityID other = obj is EntityID ? (EntityID) obj : new EntityID(obj);
			if (IsNull) return other.IsNull ? 0 : -1;
			if (other.IsNull) return 1;
			return _value.Value.CompareTo(other._value.Value);
		}

		public override string ToString()
		{
			return _value == null ? "null" : _value.Value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
