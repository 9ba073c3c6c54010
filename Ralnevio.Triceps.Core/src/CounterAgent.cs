using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Контрагент-партнёр: связь между контрагентами.
	/// </summary>
	[EntityReplication(1)]
	public class CounterAgent : EntitySecureBase
	{
		protected CounterAgent()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="CounterAgent"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public CounterAgent(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
