/*
 * Typed collection that admits only DiscussionMessage entities. Its typed members pass straight to
 * the inner List, and the indexer getter casts the stored object back to DiscussionMessage.
 * OnValidate calls the base check, then rejects anything else with ArgumentException. Since the
 * type test fails for null, a null value is rejected as well unless the base throws first.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DiscussionMessage"/> entities.
	/// </summary>
	public class DiscussionMessageCollection : EntityCollection
	{
		public DiscussionMessageCollection(CollectionState state) : base(state) { }
		public DiscussionMessageCollection() { }

		public void Insert(int index, DiscussionMessage value)
		{
			List.Insert(index, value);
		}

		public int Add(DiscussionMessage value)
		{
			return List.Add(value);
		}

		public void Remove(DiscussionMessage value)
		{
			List.Remove(value);
		}

		public new DiscussionMessage this[int index]
		{
			get { return (DiscussionMessage)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DiscussionMessage value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DiscussionMessage value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is DiscussionMessage))
				throw new ArgumentException("value should be DiscussionMessage for this collection", "value");
		}
	}
}
