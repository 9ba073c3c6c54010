using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///		Represents a strongly typed collection of <c>PaymentTypeCategoryItem</c> objects.
	/// </summary>
	[Serializable()]
	public class PaymentTypeCategoryItemCollection : global::Ralnevio.Triceps.Core.Entities.TricepsEntityCollection
	{
		/// <summary>
		/// This collection derives from TricepsEntityCollection, not directly from
		/// EntityCollection.
		/// </summary>
		public PaymentTypeCategoryItemCollection() { }
		public PaymentTypeCategoryItemCollection(global::Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }

		//Disable not implemented variable  warnings
#pragma warning disable 0414


		public void Insert(int index, PaymentTypeCategoryItem value) {
			List.Insert(index, value);
		}
		/// <summary>
		///		Adds an instance of type <c>PaymentTypeCategoryItem</c> to the end of this collection.
		/// </summary>
		/// <param name="value">
		///		The <c>PaymentTypeCategoryItem</c> object to be added to the end of this collection.
		///	</param>
		public int Add(PaymentTypeCategoryItem value) {
			return List.Add(value);
		}		
		/// <summary>
		///		Removes an instance of type PaymentTypeCategoryItem from this collection.
		/// </summary>
		/// <param name="value">
		///		An element to remove from this collection.
		///	</param>
		public void Remove(PaymentTypeCategoryItem value) {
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
		///		A <c>PaymentTypeCategoryItem</c> at the specified index.
		///	</returns>
		public new PaymentTypeCategoryItem this[int index] {
			get {
				return(PaymentTypeCategoryItem)(List[index]);
			}
			set {
				List[index] = value;
			}
		}


		/// <summary>
		///		Returns the zero-based index of the specified element in the collection.
		/// </summary>
		/// <param name="value">
		///		An <c>PaymentTypeCategoryItem</c> representing the object to locate in the collection.
		///	</param>
		/// <returns>
		///		The zero-based index of the specified element.
		///	</returns>
		public int IndexOf(PaymentTypeCategoryItem value) {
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
		public bool Contains(PaymentTypeCategoryItem value) {
			return List.Contains(value);
		}

		//Enable not implemented variable  warnings
#pragma warning restore 0414
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// The 'is' test is false for null, so null items are rejected along with items of
			// other types.
			if(!(value is PaymentTypeCategoryItem))
				throw new ArgumentException("value should be PaymentTypeCategoryItem for this collection", "value");
		}
	}
}
#pragma warning restore 1591
