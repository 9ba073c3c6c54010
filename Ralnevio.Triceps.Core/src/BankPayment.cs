using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Банковский платёжный документ, платёжное поручение (номер "ПП-").
	/// </summary>
	[EntityReplication(100)]
	public class BankPayment : EntityWorkflowBase
	{
		protected BankPayment()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="BankPayment"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public BankPayment(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
