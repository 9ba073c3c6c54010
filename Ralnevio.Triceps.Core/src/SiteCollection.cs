/*
 * A typed collection of Site entities over EntityCollection. Each typed member forwards to List,
 * and OnValidate throws ArgumentException for anything that is not a Site.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Site"/>.
	/// </summary>
	public class SiteCollection : EntityCollection
	{
		public SiteCollection(CollectionState state) : base(state) { }
		public SiteCollection() { }

		public void Insert(int index, Site value)
		{
			List.Insert(index, value);
		}

		public int Add(Site value)
		{
			// Returns the index List.Add reports for the site.
			return List.Add(value);
		}

		public void Remove(Site value)
		{
			List.Remove(value);
		}

		public Site this[int index]
		{
			get
			{
				return (Site) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Site value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Site value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			if (!(value is Site))
				throw new ArgumentException("value should be Site for this collection", "value");
		}
	}
}
