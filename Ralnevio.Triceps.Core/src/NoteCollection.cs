/*
 * A typed collection of Note entities: each typed member forwards to List, and OnValidate throws
 * ArgumentException for anything that is not a Note.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Note"/> entities.
	/// </summary>
	public class NoteCollection : EntityCollection
	{
		public NoteCollection(CollectionState state) : base(state) { }
		public NoteCollection() { }

		public void Insert(int index, Note value)
		{
			List.Insert(index, value);
		}

		public int Add(Note value)
		{
			// Returns the index reported by List.Add.
			return List.Add(value);
		}

		public void Remove(Note value)
		{
			List.Remove(value);
		}

		public new Note this[int index]
		{
			get { return (Note)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Note value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Note value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is Note))
				throw new ArgumentException("value should be Note for this collection", "value");
		}
	}
}
