using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Report in the view tree; a <see cref="ViewLink"/> points to it through TargetReport.
	/// </summary>
	[EntityDescription("Административные")]
	[EntityReplication(1001)]
	[EntityCollection(typeof(ViewReportCollection))]
	[EntityNonParameter]
	public class ViewReport : EntityAuditedBase
	{
		protected ViewReport()
		{
		}

		public ViewReport(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
