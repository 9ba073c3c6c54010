/*
 * Wraps the inherited List with members typed to ConfigurationParameterValue, and each member
 * forwards one untyped call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ConfigurationParameterValue"/> per-site parameter values.
	/// </summary>
	public class ConfigurationParameterValueCollection : EntityCollection
	{
		public ConfigurationParameterValueCollection(CollectionState state) : base(state)
		{
		}

		public ConfigurationParameterValueCollection()
		{
		}

		public void Insert(int index, ConfigurationParameterValue value)
		{
			List.Insert(index, value);
		}

		public int Add(ConfigurationParameterValue value)
		{
			// Returns the index that List.Add reports for the new item.
			return List.Add(value);
		}

		public void Remove(ConfigurationParameterValue value)
		{
			List.Remove(value);
		}

		public ConfigurationParameterValue this[int index]
		{
			// The cast throws InvalidCastException if the slot holds an object of another type.
			get { return (ConfigurationParameterValue)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ConfigurationParameterValue value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ConfigurationParameterValue value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// Base checks run first. After that, anything that is not a
			// ConfigurationParameterValue is refused with ArgumentException, and that includes
			// null, since is yields false for null.
			base.OnValidate(value);

			if (!(value is ConfigurationParameterValue))
				throw new ArgumentException("value should be ConfigurationParameterValue for this collection", "value");
		}
	}
}
