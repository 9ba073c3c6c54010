/*
 * Typed collection that admits only Enterprise entities. Its members take and return Enterprise
 * and forward to the base class's inner List, and the indexer getter casts the stored object back.
 * OnValidate runs the base check first, then throws ArgumentException for null or any value that
 * is not an Enterprise.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Enterprise"/>.
	/// </summary>
	public class EnterpriseCollection : EntityCollection
	{
		public EnterpriseCollection(CollectionState state) : base(state) { }
		public EnterpriseCollection() { }

		public void Insert(int index, Enterprise value)
		{
			List.Insert(index, value);
		}

		public int Add(Enterprise value)
		{
			return List.Add(value);
		}

		public void Remove(Enterprise value)
		{
			List.Remove(value);
		}

		public Enterprise this[int index]
		{
			get
			{
				return (Enterprise) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Enterprise value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Enterprise value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			if (!(value is Enterprise))
				throw new ArgumentException("value should be Enterprise for this collection", "value");
		}
	}
}
