/*
 * Contract for running an action through the application and fetching its main WinForms window.
 */
using System;
using System.Windows.Forms;

namespace Ralnevio.Triceps.Core.Common.Operations
{
	public interface IAppInvoke
	{
		void InvokeAction(Action action);

		Form GetMainForm();
	}
}
