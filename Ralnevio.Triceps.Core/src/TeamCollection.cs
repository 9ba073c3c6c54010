/*
 * A typed collection of Team shifts over EntityCollection. Each typed member forwards to List, and
 * OnValidate throws ArgumentException for anything that is not a Team.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Team"/> shifts.
	/// </summary>
	public class TeamCollection : EntityCollection
	{
		public TeamCollection(CollectionState state) : base(state) { }
		public TeamCollection() { }

		public void Insert(int index, Team value)
		{
			List.Insert(index, value);
		}

		public int Add(Team value)
		{
			// Returns the index List.Add reports for the shift.
			return List.Add(value);
		}

		public void Remove(Team value)
		{
			List.Remove(value);
		}

		public new Team this[int index]
		{
			get { return (Team)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Team value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Team value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is Team))
				throw new ArgumentException("value should be Team for this collection", "value");
		}
	}
}
