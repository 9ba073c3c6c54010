using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Provides event arguments for entity base events.
	/// </summary>
	public class EntityEventArgs : EventArgs
	{
		/// <summary>
		/// Held as object so any entity, or a non-entity, can be carried.
		/// </summary>
		private object _entity;

		public EntityEventArgs(object entity)
		{
			_entity = entity;
		}

		public object Entity
		{
			get
			{
				return _entity;
			}
		}
	}
}
