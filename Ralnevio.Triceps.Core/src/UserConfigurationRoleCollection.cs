/*
 * Strongly typed list of UserConfigurationRole assignments built on the framework
 * EntityCollection. Every typed member forwards to the base collection's List. OnValidate runs the
 * base check and then throws ArgumentException for any value that is not a UserConfigurationRole.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="UserConfigurationRole"/> role assignments of users.
	/// </summary>
	public class UserConfigurationRoleCollection : EntityCollection
	{
		public UserConfigurationRoleCollection(CollectionState state) : base(state)
		{
		}

		public UserConfigurationRoleCollection()
		{
		}

		public void Insert(int index, UserConfigurationRole value)
		{
			List.Insert(index, value);
		}

		public int Add(UserConfigurationRole value)
		{
			// Returns the index at which the assignment was placed.
			return List.Add(value);
		}

		public void Remove(UserConfigurationRole value)
		{
			List.Remove(value);
		}

		public UserConfigurationRole this[int index]
		{
			get { return (UserConfigurationRole)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(UserConfigurationRole value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(UserConfigurationRole value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// The base check runs before the type check, so its exceptions take precedence.
			base.OnValidate(value);

			if (!(value is UserConfigurationRole))
				throw new ArgumentException("value should be UserConfigurationRole for this collection", "value");
		}
	}
}
