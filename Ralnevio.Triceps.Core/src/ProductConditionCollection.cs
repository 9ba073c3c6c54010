using System;
using System.Xml.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
//Elvezo:ManualUsingsStart
//Elvezo:ManualUsingsEnd

namespace Ralnevio.Triceps.Core.Entities
{
	#region ProductConditionCollection

	/// <summary>
	/// Strongly-typed collection for ProductCondition instances.
	/// </summary>
	public class ProductConditionCollection: EntityCollection
	{
		/// <summary>
		/// Passes the collection state through to the base collection.
		/// </summary>
		public ProductConditionCollection(CollectionState state):base(state) {}
		/// <summary>
		/// Creates an empty collection with the base class defaults.
		/// </summary>
		public ProductConditionCollection() {}
		/// <summary>
		/// Inserts the specified <see cref="ProductCondition"/> into the <see cref="ProductConditionCollection"/>. 
		/// </summary>
		/// <param name="index">Position where the <see cref="ProductCondition"/> will be inserted.</param>
		/// <param name="value">The <see cref="ProductCondition"/> to insert.</param>

		public  void Insert(int index, ProductCondition value)
		{
			// The base list calls OnValidate before inserting, so only ProductCondition instances
			// get in.
			this.List.Insert(index, value);
		}

		/// <summary>
		/// Adds the specified object to the end of the <see cref="ProductConditionCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="ProductCondition"/> instance to add.</param>
		public  int Add(ProductCondition value)
		{
			// Returns the index at which the item was placed.
			return this.List.Add(value);
		}

		/// <summary>
		/// Removes the specified <see cref="ProductCondition"/> instance.
		/// </summary>
		/// <param name="value">The <see cref="ProductCondition"/> instance to remove.</param>
		public  void Remove(ProductCondition value)
		{
			// Removes the first matching occurrence; an absent item leaves the list as it was.
			this.List.Remove(value);
		}
		
		/// <summary>
		/// Gets or sets the <see cref="ProductCondition"/> value at the specified index.
		/// </summary>

		public ProductCondition this[int index]
		{
			set
			{
				// The assigned value is checked by OnValidate like one that is inserted.
				this.List[index] = value;
			}
			get
			{
				// Casts the stored item, which OnValidate has already limited to ProductCondition.
				return (ProductCondition)this.List[index];
			}
		}

		/// <summary>
		/// Finds the specified object in the <see cref="ProductConditionCollection"/>.
		/// </summary>
		/// <param name="value">The value to find.</param>
		/// <returns>The index of the location of the specified object if found;
		/// otherwise, -1.</returns>
		public  int IndexOf(ProductCondition value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="ProductCondition"/> instance is in the <see cref="ProductConditionCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="ProductCondition"/> instance to check for.</param>
		/// <returns>True if the instance is in the collection; otherwise false.</returns>
		public  bool Contains(ProductCondition value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Rejects any other type, null included, with an ArgumentException after the base checks
		/// have run.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
			if (!(value is ProductCondition))
				throw new ArgumentException("value should be ProductCondition for this collection", "value");
		}
	}



	#endregion
}
