using System;
using System.Data;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Whether the property's column takes NULL; without an argument it does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionNullAttribute : Attribute
	{
		private readonly bool _nullable;

		public EntityDispositionNullAttribute() : this(true)
		{
		}

		public EntityDispositionNullAttribute(bool nullable)
		{
			_nullable = nullable;
		}

		public bool Nullable
		{
			get { return _nullable; }
		}
	}

	/// <summary>
	/// The property has no column of its own. Given a type, the column is one the table builds
	/// for that type itself (such as Deleted), so it is left out of the table's property columns
	/// but still passed to the store procedures.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionSkipAttribute : Attribute
	{
		private readonly Type _type;

		public EntityDispositionSkipAttribute()
		{
		}

		public EntityDispositionSkipAttribute(Type type)
		{
			_type = type;
		}

		public Type Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Whether the property is left out of the store parameters; skipStore leaves out the
		/// typed skips as well.
		/// </summary>
		public static bool IsSkip(EntityPropertyDescriptor pd, bool skipStore)
		{
			foreach (EntityDispositionSkipAttribute attribute in pd.GetAttributes(typeof(EntityDispositionSkipAttribute)))
				if (attribute.Type == null || skipStore) return true;
			return false;
		}
	}

	/// <summary>
	/// The column's SQL type as written in the schema, and its parameter type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionTypeAttribute : Attribute
	{
		private readonly string _type;
		private readonly SqlDbType _sqlDbType;

		public EntityDispositionTypeAttribute(string type) : this(type, SqlDbType.Variant)
		{
		}

		public EntityDispositionTypeAttribute(string type, SqlDbType sqlDbType)
		{
			_type = type;
			_sqlDbType = sqlDbType;
		}

		public string Type
		{
			get { return _type; }
		}

		public SqlDbType SqlDbType
		{
			get { return _sqlDbType; }
		}
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionLengthAttribute : Attribute
	{
		private readonly int _length;

		public EntityDispositionLengthAttribute(int length)
		{
			_length = length;
		}

		public int Length
		{
			get { return _length; }
		}
	}

	/// <summary>
	/// The column is indexed; Unique makes the index a unique constraint.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionIndexAttribute : Attribute
	{
		public bool Unique { get; set; }
	}

	/// <summary>
	/// Rows of the entity are marked Deleted instead of being removed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionSoftDeleteAttribute : Attribute
	{
	}

	/// <summary>
	/// The property is a column but not a parameter of the normal store procedure; with
	/// storeInReplication the replication store procedure still takes it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionSkipStoreAttribute : Attribute
	{
		private readonly bool _storeInReplication;

		public EntityDispositionSkipStoreAttribute(bool storeInReplication)
		{
			_storeInReplication = storeInReplication;
		}

		public bool StoreInReplication
		{
			get { return _storeInReplication; }
		}
	}

	/// <summary>
	/// The database the entity's table lives in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class EntityDispositionTargetAttribute : Attribute
	{
		private readonly string _storageName;

		public EntityDispositionTargetAttribute(string storageName)
		{
			_storageName = storageName;
		}

		public string StorageName
		{
			get { return _storageName; }
		}
	}
}
