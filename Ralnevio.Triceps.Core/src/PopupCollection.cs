/*
 * A typed collection of Popup entities: each typed member forwards to List, and OnValidate throws
 * ArgumentException for anything that is not a Popup.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Popup"/> messages.
	/// </summary>
	public class PopupCollection : EntityCollection
	{
		public PopupCollection(CollectionState state) : base(state) { }
		public PopupCollection() { }

		public void Insert(int index, Popup value)
		{
			List.Insert(index, value);
		}

		public int Add(Popup value)
		{
			// Returns the index reported by List.Add.
			return List.Add(value);
		}

		public void Remove(Popup value)
		{
			List.Remove(value);
		}

		public new Popup this[int index]
		{
			get { return (Popup)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Popup value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Popup value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is Popup))
				throw new ArgumentException("value should be Popup for this collection", "value");
		}
	}
}
