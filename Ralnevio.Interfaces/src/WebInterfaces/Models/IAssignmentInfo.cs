/*
 * Summary of one assignment with vehicle details, its state and its service usages. IssueDate and
 * HaulDistance are strings, while the out and in times are DateTime values.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IAssignmentInfo
	{
		string RegisterNumber { get; set; }

		string VehicleName { get; set; }

		string Number { get; set; }

		string Vin { get; set; }

		string IssueDate { get; set; }

		DateTime DateTimeOut { get; set; }

		DateTime DateTimeIn { get; set; }

		string HaulDistance { get; set; }

		AssignmentStates State { get; set; }

		Guid Uuid { get; set; }

		IAssignmentServiceUsageInfo[] AssignmentServicesUsages { get; set; }
	}
}
