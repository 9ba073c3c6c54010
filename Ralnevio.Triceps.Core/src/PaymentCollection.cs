using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Collection of payment objects
	/// </summary>
	public class PaymentCollection : TricepsEntityCollection
	{
		/// <summary>Constructor
		/// </summary>
		public PaymentCollection()
		{
		}
		/// <summary>Constructor
		/// </summary>
		/// <param name="state">collection state</param>
		public PaymentCollection( CollectionState state ) : base( state )
		{
		}
		/// <summary>Index payment
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="value">payment</param>
		public void Insert(int index, Payment value)
		{
			// Typed wrappers over the untyped List; OnValidate below rejects anything that is not
			// a Payment.
			List.Insert(index, value);
		}
		/// <summary>Add payment
		/// </summary>
		/// <param name="value">payment to add</param>
		/// <returns>index of the new payment in the collection</returns>
		public int Add(Payment value)
		{
			return List.Add(value);
		}
		/// <summary>Remove payment
		/// </summary>
		/// <param name="value">payment to remove from the collection</param>
		public void Remove(Payment value)
		{
			List.Remove(value);
		}
		/// <summary>Get and set return payment from the collection at the location specified
		/// </summary>
		public Payment this[int index]
		{
			// The cast cannot fail for items added through List, because OnValidate admits only
			// Payment instances.
			get { return (Payment)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>Get index of the payment
		/// </summary>
		/// <param name="value">payment to get index</param>
		/// <returns>index of the payment</returns>
		public int IndexOf(Payment value)
		{
			return (List.IndexOf(value));
		}
		/// <summary>Returns true if payment is in the collection
		/// </summary>
		/// <param name="value">payment to look for</param>
		/// <returns>true if payment is in the collection</returns>
		public bool Contains(Payment value)
		{
			return List.Contains(value);
		}

		/// <summary>Validate
		/// </summary>
		/// <param name="value"> object to validate, should be a Payment</param>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Runs after the base validation, so a value the base rejects fails there first; null
			// is not a Payment and is rejected here.
			if (!(value is Payment))
				throw new ArgumentException("value should be Payment for this collection", "value");
		}
	}
}
