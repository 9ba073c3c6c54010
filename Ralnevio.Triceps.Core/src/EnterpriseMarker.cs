using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Метка предприятия.
	/// </summary>
	[EntityReplication(5)]
	public class EnterpriseMarker : EntitySecureBase
	{
		protected EnterpriseMarker()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="EnterpriseMarker"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public EnterpriseMarker(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
