using System;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///		Represents a strongly typed collection of <c>FreeEnterpriseNumber</c> objects.
	/// </summary>
	[Serializable()]
	public class FreeFreeEnterpriseNumberCollection : global::Ralnevio.Triceps.Core.Entities.FreeSiteNumberCollection
	{

		//Disable not implemented variable  warnings
#pragma warning disable 0414


		public void Insert(int index, FreeEnterpriseNumber value) {
			List.Insert(index, value);
		}
		/// <summary>
		///		Adds an instance of type <c>FreeEnterpriseNumber</c> to the end of this collection.
		/// </summary>
		/// <param name="value">
		///		The <c>FreeEnterpriseNumber</c> object to be added to the end of this collection.
		///	</param>
		public int Add(FreeEnterpriseNumber value) {
			return List.Add(value);
		}		
		/// <summary>
		///		Removes an instance of type FreeEnterpriseNumber from this collection.
		/// </summary>
		/// <param name="value">
		///		An element to remove from this collection.
		///	</param>
		public void Remove(FreeEnterpriseNumber value) {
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
		///		A <c>FreeEnterpriseNumber</c> at the specified index.
		///	</returns>
		public new FreeEnterpriseNumber this[int index] {
			get {
				return(FreeEnterpriseNumber)(List[index]);
			}
			set {
				List[index] = value;
			}
		}


		/// <summary>
		///		Returns the zero-based index of the specified element in the collection.
		/// </summary>
		/// <param name="value">
		///		An <c>FreeEnterpriseNumber</c> representing the object to locate in the collection.
		///	</param>
		/// <returns>
		///		The zero-based index of the specified element.
		///	</returns>
		public int IndexOf(FreeEnterpriseNumber value) {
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
		public bool Contains(FreeEnterpriseNumber value) {
			return List.Contains(value);
		}

		//Enable not implemented variable  warnings
#pragma warning restore 0414
		protected override void OnValidate(object value)
		{
			// Base validation runs first. Then anything that is not a FreeEnterpriseNumber is
			// rejected, null included.
			base.OnValidate(value);
			if(!(value is FreeEnterpriseNumber))
				throw new ArgumentException("value should be FreeEnterpriseNumber for this collection", "value");
		}
	}
}
#pragma warning restore 1591
