/*
 * A typed collection of TeamMember entities. The typed members forward to List, and OnValidate,
 * after the base checks, rejects any other object with an ArgumentException.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="TeamMember"/> entities.
	/// </summary>
	public class TeamMemberCollection : EntityCollection
	{
		public TeamMemberCollection(CollectionState state) : base(state) { }
		public TeamMemberCollection() { }

		public void Insert(int index, TeamMember value)
		{
			List.Insert(index, value);
		}

		public int Add(TeamMember value)
		{
			// Returns the index List.Add gives the member.
			return List.Add(value);
		}

		public void Remove(TeamMember value)
		{
			List.Remove(value);
		}

		public new TeamMember this[int index]
		{
			get { return (TeamMember)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(TeamMember value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(TeamMember value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is TeamMember))
				throw new ArgumentException("value should be TeamMember for this collection", "value");
		}
	}
}
