/*
 * Typed wrapper over EntityCollection that holds only Mechanic entities. The add, insert, remove,
 * lookup and indexer members forward to the inner List, and OnValidate rejects any other value.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using Ralnevio.Jacar.Entity;

    /// <summary>
	/// Класс описывает коллекцию с сущностями Ralnevio.Triceps.Core.Entities.Mechanic
	/// </summary>
	public class MechanicCollection : EntityCollection
	{
		#region Constructors
		public MechanicCollection(CollectionState state):base(state)
		{
		}

		public MechanicCollection()
		{
		}
		#endregion
		#region Methods
		public void Insert(int index, Mechanic value)
		{
			List.Insert(index, value);
		}

		public int Add(Mechanic value)
		{
			return List.Add(value);
		}

		public void Remove(Mechanic value)
		{
			List.Remove(value);
		}
		#endregion
		#region Indexes

		public new Mechanic this[int index]
		{
			get { return (Mechanic)List[index]; }
			set { List[index] = value; }
		}
		#endregion

		public int IndexOf(Mechanic value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Mechanic value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Runs the base check first, then throws ArgumentException for any value that is not a
		/// Mechanic, null included, because the is test is false for null.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);

			if (!(value is Mechanic))
				throw new System.ArgumentException("value should be Mechanic for this collection", "value");
		}
	}
}
