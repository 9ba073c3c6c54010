/*
 * Provides a strongly typed collection of SequenceBase entities. Each member forwards to the
 * inherited List with SequenceBase-typed parameters and returns. OnValidate runs the base checks
 * and then rejects any value that is not a SequenceBase, including subclasses of nothing related
 * and null.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Core.Entities
{
	#region SequenceBaseCollection
	/// <summary>
	/// Represents a collection of SequenceBase entities.
	/// </summary>
	public class SequenceBaseCollection : EntityCollection
	{
		public SequenceBaseCollection(CollectionState state) : base(state) {}
		public SequenceBaseCollection() {}
		public void Insert(int index, SequenceBase value)
		{
			List.Insert(index, value);
		}

		public int Add(SequenceBase value)
		{
			return List.Add(value);
		}

		public void Remove(SequenceBase value)
		{
			List.Remove(value);
		}

		public SequenceBase this[int index]
		{
			// The cast is expected to succeed because OnValidate allows only SequenceBase
			// instances.
			get { return (SequenceBase) List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(SequenceBase value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(SequenceBase value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// The type check runs after base validation, so a value that fails the base check never
		/// reaches this test.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is SequenceBase))
				throw new ArgumentException("value should be SequenceBase for this collection", "value");
		}
	}
	#endregion

}
