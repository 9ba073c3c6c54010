using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Изменение баланса контрагента, с моментом изменения (DateTime).
	/// </summary>
	[EntityReplication(290)]
	public class BalanceDelta : EntitySecureBase
	{
		protected BalanceDelta()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="BalanceDelta"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public BalanceDelta(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// 1900-01-01 means not yet set; the stored value defaults to getdate(). CheckDataBaseDateTime
		/// reads this column directly.
		/// </summary>
		private DateTime _dateTime = new DateTime(1900, 1, 1);

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("getdate()")]
		[EntityDispositionIndex]
		public DateTime DateTime
		{
			get { return _dateTime; }
			set
			{
				if (_dateTime == value) return;
				_dateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
			}
		}
	}
}
