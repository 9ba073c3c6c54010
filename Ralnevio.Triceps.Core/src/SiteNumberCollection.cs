using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.Entities;


namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
	/// A strongly typed instance of an <see cref="EntityCollection"/> for SiteNumber.
	/// </summary>
    public class SiteNumberCollection : EntityCollection
    {

		#region [Constructors]
		/// <summary>Initializes a new instance of the <see cref="SiteNumberCollection"/> class.</summary>
		public SiteNumberCollection()
		{

		}
		#endregion

        /// <summary>Inserts a <see cref="SiteNumber"/> at the specified index. </summary>
		public void Insert(int index, SiteNumber value)
		{
			// Every insert, add and set goes through OnValidate, so only SiteNumber instances can
			// enter the list.
			List.Insert(index, value);
		}
		
		/// <summary>Adds a <see cref="SiteNumber"/>. </summary>
		public int Add(SiteNumber value)
		{
			return (List.Add(value));
		}
		
		/// <summary>Removes a <see cref="SiteNumber"/>. </summary>
		public void Remove(SiteNumber value)
		{
			List.Remove(value);
		}
		
		/// <summary>Gets or sets a <see cref="SiteNumber"/>. </summary>
		public SiteNumber this[int index]
		{
			get
			{
				// The cast cannot fail for items added through this collection, because OnValidate
				// rejects anything that is not a SiteNumber.
				return (SiteNumber) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>Gets the zero-based index of <see cref="SiteNumber"/> within the collection, if it exists; otherwise -1.</summary>
		public int IndexOf(SiteNumber value)
		{
			return (this.List.IndexOf(value));
		}
		
		/// <summary>Checks to see if a <see cref="SiteNumber"/> exists in the collection. </summary>
		public bool Contains(SiteNumber value)
		{
			return (List.Contains(value));
		}
		
		#region [Overhead]
		/// <summary>
		/// A null value is not a SiteNumber, so null is rejected here along with any value of
		/// another type.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// The ArgumentException names "value" as the offending parameter.
			if (!(value is SiteNumber))
				throw new ArgumentException("value should be SiteNumber for this collection", "value");
		}
        #endregion
    }
}
