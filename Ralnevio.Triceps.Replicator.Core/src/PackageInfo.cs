using System;
using Ralnevio.Jacar.Entity;
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Popisuje informace o strukture a sablone packagu.
	/// </summary>
	public class PackageInfo
	{
		/// <summary>
		/// Objekt tabulky mapovanych entit.
		/// </summary>
		private static Hashtable _entityTypes=new Hashtable();

		public PackageInfo()
		{
		}

		/// <summary>
		/// Guards only the adding of entries; reads before the lock are not synchronized.
		/// </summary>
		private static object Locker = new object();

		/// <summary>
		/// Vytvori informace o sablone packangi na zaklade typu entity.
		/// </summary>
		/// <param name="entityType">Typ Entity</param>
		/// <returns>Informace o strukture packangi</returns>
		public static PackageEntityInfo GetEntityInfo(Type entityType)
		{
			// The fast path skips the lock when the type is already cached.
			if (_entityTypes.Contains(entityType))
				return (PackageEntityInfo)_entityTypes[entityType];

			bool lockTaken = false;
			try {
				System.Threading.Monitor.Enter(Locker, ref lockTaken);
			
			// Checked again under the lock so that two threads never both add the same type, which
			// Hashtable.Add would reject.
			if (_entityTypes.Contains(entityType))
				return (PackageEntityInfo)_entityTypes[entityType];

			PackageEntityInfo result=new PackageEntityInfo(entityType);
			_entityTypes.Add(entityType,result);
			return result;
			
			} finally
			{
				if (lockTaken)
					System.Threading.Monitor.Exit(Locker);
			}
		}
	}
}
