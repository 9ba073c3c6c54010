using System;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///		Represents a strongly typed collection of <c>Sale</c> objects.
	/// </summary>
	[Serializable()]
	public class SaleCollection : global::Ralnevio.Jacar.Entity.EntityCollection
	{
		/// <summary>
		/// Restores the collection with a given state, passed to the base collection unchanged.
		/// </summary>
		public SaleCollection(global::Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
		public SaleCollection() { }

		//Disable not implemented variable  warnings
#pragma warning disable 0414


		public void Insert(int index, Sale value) {
			List.Insert(index, value);
		}
		/// <summary>
		///		Adds an instance of type <c>Sale</c> to the end of this collection.
		/// </summary>
		/// <param name="value">
		///		The <c>Sale</c> object to be added to the end of this collection.
		///	</param>
		public int Add(Sale value) {
			return List.Add(value);
		}		
		/// <summary>
		///		Removes an instance of type Sale from this collection.
		/// </summary>
		/// <param name="value">
		///		An element to remove from this collection.
		///	</param>
		public void Remove(Sale value) {
			List.Remove(value);
		}

		/// <summary>
		///		Gets or sets the element at the specified index.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">The index is not valid for this collection.</exception>
		/// <value>
		///		The element at the specified index.
		///	</value>
		/// <returns>
		///		A <c>Sale</c> at the specified index.
		///	</returns>
		public new Sale this[int index] {
			get {
				return(Sale)(List[index]);
			}
			set {
				List[index] = value;
			}
		}


		/// <summary>
		///		Returns the zero-based index of the specified element in the collection.
		/// </summary>
		/// <param name="value">
		///		An <c>Sale</c> representing the object to locate in the collection.
		///	</param>
		/// <returns>
		///		The zero-based index of the specified element.
		///	</returns>
		public int IndexOf(Sale value) {
			return List.IndexOf(value);
		}

		/// <summary>
		///		Indicates whether the specified element is in this collection.
		/// </summary>
		/// <param name="value">
		///		An element to locate in this collection.
		///	</param>
		/// <returns>
		///		<c>true</c> if <i>value</i> is found in this collection; <c>false</c> if not found.
		///	</returns>
		public bool Contains(Sale value) {
			return List.Contains(value);
		}

		//Enable not implemented variable  warnings
#pragma warning restore 0414
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// The 'is' test is false for null, so null items are rejected along with items of
			// other types.
			if(!(value is Sale))
				throw new ArgumentException("value should be Sale for this collection", "value");
		}
	}
}
#pragma warning restore 1591
