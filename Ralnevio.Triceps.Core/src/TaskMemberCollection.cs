/*
 * A typed list of TaskMember objects on top of EntityCollection. Each typed member forwards to the
 * base List and casts on read.
 */
using System;
using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A collection of <see cref="TaskMember" /> objects.
	/// </summary>
	public class TaskMemberCollection : Ralnevio.Jacar.Entity.EntityCollection
	{
		public TaskMemberCollection (Ralnevio.Jacar.Entity.CollectionState state)
			: base(state)
		{
		}

		public TaskMemberCollection ()
			: base()
		{
		}

		public void Insert(int index, TaskMember value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Returns the position at which the base List stored the value.
		/// </summary>
		public int Add(TaskMember value)
		{
			return List.Add(value);
		}

		public void Remove(TaskMember value)
		{
			List.Remove(value);
		}

		public TaskMember this[int index]
		{
			get { return (TaskMember)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(TaskMember value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(TaskMember value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Runs the base check first, then rejects anything that is not a TaskMember, null
		/// included, with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is TaskMember))
				throw new ArgumentException("value should be TaskMember for this collection", "value");
		}
	}
}
