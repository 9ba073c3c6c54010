using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.Entities;


namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
	/// A strongly typed instance of an <see cref="SiteNumberCollection"/> for EnterpriseNumber.
	/// </summary>
    public class EnterpriseNumberCollection : SiteNumberCollection
    {

		#region [Constructors]
		/// <summary>Initializes a new instance of the <see cref="EnterpriseNumberCollection"/> class.</summary>
		public EnterpriseNumberCollection()
		{

		}
		#endregion

        /// <summary>Inserts a <see cref="EnterpriseNumber"/> at the specified index. </summary>
		public void Insert(int index, EnterpriseNumber value)
		{
			// The item is validated first by the SiteNumberCollection check and then by the
			// EnterpriseNumber check in this class.
			List.Insert(index, value);
		}
		
		/// <summary>Adds a <see cref="EnterpriseNumber"/>. </summary>
		public int Add(EnterpriseNumber value)
		{
			return (List.Add(value));
		}
		
		/// <summary>Removes a <see cref="EnterpriseNumber"/>. </summary>
		public void Remove(EnterpriseNumber value)
		{
			List.Remove(value);
		}
		
		/// <summary>Gets or sets a <see cref="EnterpriseNumber"/>. </summary>
		public new EnterpriseNumber this[int index]
		{
			get
			{
				// The cast to EnterpriseNumber holds for items that passed OnValidate.
				return (EnterpriseNumber) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>Gets the zero-based index of <see cref="EnterpriseNumber"/> within the collection, if it exists; otherwise -1.</summary>
		public int IndexOf(EnterpriseNumber value)
		{
			return (this.List.IndexOf(value));
		}
		
		/// <summary>Checks to see if a <see cref="EnterpriseNumber"/> exists in the collection. </summary>
		public bool Contains(EnterpriseNumber value)
		{
			return (List.Contains(value));
		}
		
		#region [Overhead]
		/// <summary>
		/// The base check runs first. A value that is not a SiteNumber fails with the SiteNumber
		/// message before the EnterpriseNumber test is reached. A stored item therefore has to
		/// satisfy both type tests, and null fails both.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is EnterpriseNumber))
				throw new ArgumentException("value should be EnterpriseNumber for this collection", "value");
		}
        #endregion
    }
}
