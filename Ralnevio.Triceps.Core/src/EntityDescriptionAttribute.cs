using System;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Attribute used to describe the entity
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
	public class EntityDescriptionAttribute : Attribute
	{
		/// <summary>Category</summary>
		public readonly string Category;
		/// <summary>Description</summary>
		public readonly string Description;
		/// <summary>
		/// Initializes a new instance of the EntityDescriptionAttribute class.
		/// </summary>
		/// <param name="category">Category</param>
		public EntityDescriptionAttribute(string category) : this(category, "") {;}
		/// <summary>
		/// Initializes a new instance of the EntityDescriptionAttribute class.
		/// </summary>
		/// <param name="category">Category</param>
		/// <param name="description">Description</param>
		public EntityDescriptionAttribute(string category, string description)
		{
			// Fields are readonly, so an attribute instance keeps the category and description
			// given here; the one-argument form passes an empty description.
			Category = category;
			Description = description;
		}
	}
}
