/*
 * Typed collection that admits only DocumentRequest entities, forwarding its typed members to the
 * base class's inner List so callers need no casts. Add returns the index List.Add reports for the
 * new item. OnValidate lets the base check run, then throws ArgumentException for a value of any
 * other type, and for null, which fails the type test.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DocumentRequest"/> entities.
	/// </summary>
	public class DocumentRequestCollection : EntityCollection
	{
		public DocumentRequestCollection(CollectionState state) : base(state) { }
		public DocumentRequestCollection() { }

		public void Insert(int index, DocumentRequest value)
		{
			List.Insert(index, value);
		}

		public int Add(DocumentRequest value)
		{
			return List.Add(value);
		}

		public void Remove(DocumentRequest value)
		{
			List.Remove(value);
		}

		public new DocumentRequest this[int index]
		{
			get { return (DocumentRequest)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DocumentRequest value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DocumentRequest value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is DocumentRequest))
				throw new ArgumentException("value should be DocumentRequest for this collection", "value");
		}
	}
}
