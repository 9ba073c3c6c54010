/*
 * Assignment states, numbered implicitly from 0, so Draft is the default.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum AssignmentStates
	{
		Draft,

		Deficiency,

		Scheduled,

		Processing,

		Completed,

		Executed,

		Cancelled,

		Invoiced,

		Paid,

		Rejected,

		Ready,

		Responsible
	}
}
