using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The controls share one X display; tests that create windows run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Controls.Tests
{
	/// <summary>Runs a test body on a thread of its own, as a program's UI thread, and rethrows its failure.</summary>
	internal static class Ui
	{
		public static void Run(Action body)
		{
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try { body(); }
				catch (Exception e) { error = e; }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>Lets queued layout and paint messages run.</summary>
		public static void Pump(Control control)
		{
			Application.DoEvents();
			control.Refresh();
			Application.DoEvents();
		}
	}
}
