/*
 * Supplier settings with credentials, enabled and valid flags and an error message. Besides
 * BranchTitle and the nullable BranchUuid, it carries a Branches array of IQwepSupplierBranch
 * entries.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IQwepSupplier
	{
		string Title { get; set; }

		int QwepAccountId { get; set; }

		string BranchTitle { get; set; }

		string Site { get; set; }

		Guid? BranchUuid { get; set; }

		IQwepSupplierBranch[] Branches { get; set; }

		string Login { get; set; }

		string Password { get; set; }

		string Parameters { get; set; }

		Guid? SubSupplierUuid { get; set; }

		int BusinessAccountId { get; set; }

		bool IsEnabled { get; set; }

		bool IsValid { get; set; }

		Guid Uuid { get; set; }

		string ErrorMessage { get; set; }
	}
}
