using System;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// One change recorded by a tracking entity collection.
	/// </summary>
	[Serializable]
	public class ChangeItem
	{
		private readonly ChangeType _changeType;
		private readonly IEntity _item;

		public ChangeItem(ChangeType changeType, IEntity item)
		{
			_changeType = changeType;
			_item = item;
		}

		public ChangeType ChangeType
		{
			get { return _changeType; }
		}

		public IEntity Item
		{
			get { return _item; }
		}
	}
}
