using System;

namespace Ralnevio.Interfaces.DbInterfaces
{
	/// <summary>
	/// Gives the database server's clock, so code does not rely on the local time.
	/// </summary>
	public interface IDbTimeSynchronizer
	{
		/// <summary>
		/// Текущее время сервера СУБД
		/// </summary>
		DateTime DbDateTime { get; }
	}
}
