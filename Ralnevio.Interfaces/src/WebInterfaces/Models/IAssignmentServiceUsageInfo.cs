/*
 * One service line of an assignment, with its usage state and an expanded flag.
 */
using System;


namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IAssignmentServiceUsageInfo
	{
		string ServiceName { get; set; }

		AssignmentServiceUsageState State { get; set; }

		bool IsExpanded { get; set; }

		Guid Uuid { get; set; }
	}
}
