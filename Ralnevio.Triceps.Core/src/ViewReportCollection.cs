/*
 * Strongly typed list of ViewReport entities on top of TricepsEntityCollection. The typed members
 * forward to the base List. OnValidate throws ArgumentException for any value that is not a
 * ViewReport.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ViewReport"/> entities.
	/// </summary>
	public class ViewReportCollection : TricepsEntityCollection
	{
		public ViewReportCollection(CollectionState state) : base(state) { }
		public ViewReportCollection() { }

		public void Insert(int index, ViewReport value)
		{
			List.Insert(index, value);
		}

		public int Add(ViewReport value)
		{
			return List.Add(value);
		}

		public void Remove(ViewReport value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// The new modifier hides the base collection's indexer with one typed as ViewReport. Reads
		/// cast the stored object, and writes store it through List.
		/// </summary>
		public new ViewReport this[int index]
		{
			get { return (ViewReport)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ViewReport value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ViewReport value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is ViewReport))
				throw new ArgumentException("value should be ViewReport for this collection", "value");
		}
	}
}
