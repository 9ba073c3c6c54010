/*
 * Typed list of LayoutZone items that forwards each operation to the List of BindingCollection and
 * casts on read.
 */
using System;

namespace Elvezo.Windows.Forms
{
	[Serializable]
	public class LayoutZoneCollection : Elvezo.ComponentModel.BindingCollection
	{
		public void Insert(int index, LayoutZone value) 
		{
			List.Insert(index, value);
		}

		public int Add(LayoutZone value) 
		{
			return ( List.Add(value));
		}

		/// <summary>
		/// Adds the elements in array order through Add; a null array throws.
		/// </summary>
		public void AddRange(LayoutZone[] values) 
		{
			foreach ( LayoutZone value in values )
				Add(value);
		}

		public void Remove(LayoutZone value) 
		{
			List.Remove(value);
		}

		public LayoutZone this[int index] 
		{
			get
			{
				return ((LayoutZone)(List[index]));
			}

			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(LayoutZone value) 
		{
			return List.IndexOf(value);
		}

		public bool Contains(LayoutZone value) 
		{
			return List.Contains(value);
		}
	}
}
