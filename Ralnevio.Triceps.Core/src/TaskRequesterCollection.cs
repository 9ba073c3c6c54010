/*
 * A typed list of TaskRequester objects on top of EntityCollection. Insert, Add, Remove, the
 * indexer, IndexOf and Contains all forward to the base List.
 */
using System;
using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// A collection of <see cref="TaskRequester" /> objects.
	/// </summary>
	public class TaskRequesterCollection : Ralnevio.Jacar.Entity.EntityCollection
	{

		public TaskRequesterCollection (Ralnevio.Jacar.Entity.CollectionState state)
			: base(state)
		{
		}

		public TaskRequesterCollection ()
			: base()
		{
		}

		public void Insert(int index, TaskRequester value)
		{
			List.Insert(index, value);
		}

		public int Add(TaskRequester value)
		{
			return List.Add(value);
		}

		public void Remove(TaskRequester value)
		{
			List.Remove(value);
		}

		public TaskRequester this[int index]
		{
			// The getter casts the stored object back to TaskRequester.
			get { return (TaskRequester)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(TaskRequester value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(TaskRequester value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Runs the base check first, then rejects anything that is not a TaskRequester, null
		/// included, with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is TaskRequester))
				throw new ArgumentException("value should be TaskRequester for this collection", "value");
		}
	}
}
