/*
 * Typed pass-through over the inherited List for Conversation items, where each member forwards
 * one call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of Conversation.
	/// </summary>
	public class ConversationCollection : EntityCollection
	{
		public ConversationCollection(CollectionState state) : base(state) { }
		public ConversationCollection() { }

		public void Insert(int index, Conversation value)
		{
			List.Insert(index, value);
		}

		public int Add(Conversation value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(Conversation value)
		{
			List.Remove(value);
		}

		public Conversation this[int index]
		{
			// The cast throws InvalidCastException if the slot holds a non-Conversation object.
			get { return (Conversation)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Conversation value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Conversation value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			// Base checks run first. After that, anything not a Conversation, null included, is
			// refused with ArgumentException.
			base.OnValidate(value);

			if (!(value is Conversation))
				throw new ArgumentException("value should be Conversation for this collection", "value");
		}
	}
}
