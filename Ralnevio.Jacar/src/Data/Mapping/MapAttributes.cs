using System;
using System.ComponentModel;
using System.Globalization;

namespace Ralnevio.Jacar.Data.Mapping
{
	/// <summary>
	/// The member is not mapped to or from a column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class MapIgnoreAttribute : Attribute
	{
	}

	/// <summary>
	/// The member is a child collection, loaded by its own query and not from a column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class MapCollectionAttribute : Attribute
	{
	}

	/// <summary>
	/// The member value that stands for NULL in the column: a NULL is read as this value, and
	/// this value is written as NULL.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class MapNullValueAttribute : Attribute
	{
		private readonly object _nullValue;

		public MapNullValueAttribute(object nullValue)
		{
			_nullValue = nullValue;
		}

		/// <summary>
		/// The value given as invariant text of the type, such as "1900-01-01" for a DateTime.
		/// </summary>
		public MapNullValueAttribute(string nullValue, Type type)
		{
			_nullValue = TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, nullValue);
		}

		public object NullValue
		{
			get { return _nullValue; }
		}
	}

	/// <summary>
	/// The replication priority of the entity when it is replicated as an item of another.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class MapReplicationPriorityAttribute : Attribute
	{
		private readonly int _priority;

		public MapReplicationPriorityAttribute(int priority)
		{
			_priority = priority;
		}

		public int Priority
		{
			get { return _priority; }
		}
	}
}
