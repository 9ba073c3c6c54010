using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Describes concrete child type collection for entity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class ChildEntityCollectionAttribute : Attribute
	{
		/// <summary>
		/// The type is required and cannot be changed after construction.
		/// </summary>
		readonly Type _type;

		/// <summary>
		/// The owner property name is optional and may stay null.
		/// </summary>
		string _ownerPropertyName = null;

		/// <summary>
		/// You can also specify the owner property name.
		/// </summary>
		/// <param name="type">Type of the child entity.</param>
		/// <param name="ownerPropertyName">Owner property name.</param>
		public ChildEntityCollectionAttribute(Type type, string ownerPropertyName)
		{
			// A null type is rejected immediately, so the Type property is never null.
			if (type == null) 
				throw new ArgumentNullException("type");
			_type = type;
			// This is stored as given, including null or empty values.
			_ownerPropertyName = ownerPropertyName;
		}

		/// <summary>
		/// Type of the collection's items.
		/// </summary>
		public Type Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Gets an owner property name.
		/// </summary>
		public string OwnerPropertyName
		{
			get { return _ownerPropertyName; }
		}
	}
}
