/*
 * Typed wrapper over EntityCollection for ConfigurationParameter entities: each member forwards to
 * the base List, reads are cast to the entry type, and OnValidate rejects any value that is not a
 * ConfigurationParameter.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ConfigurationParameter"/> parameters of configuration roles.
	/// </summary>
	public class ConfigurationParameterCollection : EntityCollection
	{
		public ConfigurationParameterCollection(CollectionState state) : base(state)
		{
		}

		public ConfigurationParameterCollection()
		{
		}

		public void Insert(int index, ConfigurationParameter value)
		{
			List.Insert(index, value);
		}

		public int Add(ConfigurationParameter value)
		{
			return List.Add(value);
		}

		public void Remove(ConfigurationParameter value)
		{
			List.Remove(value);
		}

		public ConfigurationParameter this[int index]
		{
			// Throws InvalidCastException if the entry at this index is a non-null object of
			// another type.
			get { return (ConfigurationParameter)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ConfigurationParameter value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ConfigurationParameter value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// A null value fails this is-check as well, so it throws here unless the base check
			// rejects it first.
			if (!(value is ConfigurationParameter))
				throw new ArgumentException("value should be ConfigurationParameter for this collection", "value");
		}
	}
}
