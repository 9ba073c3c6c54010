using System;
using System.IO;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Ralnevio.Jacar.Documents.Actions;
using Ralnevio.Jacar.Windows;
using Xunit;

// The Jacar Application is a process-wide singleton, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jacar.Windows.Tests
{
	/// <summary>
	/// A desktop Jacar host without a message loop: configuration, services and the locality
	/// service a WindowsApplication sets up.
	/// </summary>
	internal sealed class TestWindowsApplication : WindowsApplication
	{
		protected override Form CreateMainForm()
		{
			return null;
		}
	}

	/// <summary>
	/// A panel with one toolbar button per name given (in the group given) and hooks to call the
	/// protected members as the framework does.
	/// </summary>
	internal sealed class TestPanel : PanelBase
	{
		public int Clicks;
		public int ClosedCount;
		public bool AllowClose = true;

		public TestPanel(string text, string group, params string[] buttons)
		{
			Text = text;
			Name = text;
			foreach (string name in buttons)
			{
				if (name == "-")
				{
					ToolbarItems.Add(new SeparatorItem { Group = group });
					continue;
				}
				ButtonItem button = new ButtonItem(name) { Group = group };
				button.Click += delegate { Clicks++; };
				ToolbarItems.Add(button);
			}
			Closed += delegate { ClosedCount++; };
		}

		public override bool CanClose(bool canSave)
		{
			return AllowClose;
		}

		public void RaiseEnter()
		{
			OnEnter(EventArgs.Empty);
		}

		public void RaiseLeave()
		{
			OnLeave(EventArgs.Empty);
		}

		public ToolStripItem BuildMenuItem(JacarAction action)
		{
			return GetToolStripAction(action);
		}
	}

	/// <summary>
	/// A panel service for one frame: an opened panel is shown and activated, and when a panel
	/// closes the frame shows the panel that is active next.
	/// </summary>
	internal sealed class FramePanelService : PanelServiceBase
	{
		private readonly PanelFrame _frame;

		public FramePanelService(PanelFrame frame)
		{
			_frame = frame;
		}

		public void Open(IPanel panel)
		{
			_frame.ShowWindow(panel);
			Activate(panel);
		}

		protected override void OnPanelRemoved(int index, IPanel panel)
		{
			_frame.ShowWindow(ActivePanel);
		}
	}

	internal sealed class TempFolder : IDisposable
	{
		public TempFolder()
		{
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jacar-windows-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path);
		}

		public string Path { get; }

		public string File(string name)
		{
			return System.IO.Path.Combine(Path, name);
		}

		public void Dispose()
		{
			try { Directory.Delete(Path, true); } catch (IOException) { }
		}
	}
}
