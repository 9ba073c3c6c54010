using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Windows;

namespace PanelsExample
{
	/// <summary>
	/// A desktop program built on Jacar: a WindowsApplication whose main form holds a PanelFrame
	/// showing one panel with a toolbar action and a status item.
	///
	///   mono PanelsExample.exe [--click] [--menu] [--screenshot file.png]
	///
	/// --click      clicks the panel's toolbar action once the window is shown.
	/// --menu       opens the Actions menu once the window is shown.
	/// --screenshot saves a picture of the form once it is shown and laid out (after the click
	///              and with the menu open, if asked) and exits.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string screenshot = null;
			bool click = false;
			bool menu = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--click")
					click = true;
				else if (args[i] == "--menu")
					menu = true;
				else if (args[i] == "--screenshot" && i + 1 < args.Length)
					screenshot = args[++i];
				else
				{
					Console.Error.WriteLine("usage: PanelsExample.exe [--click] [--menu] [--screenshot file.png]");
					return 2;
				}
			}

			using (PanelsApplication application = new PanelsApplication(screenshot, click, menu))
			{
				application.Execute();
				return application.ExitCode;
			}
		}
	}

	/// <summary>
	/// The program: its signature comes from App.config, mounted as /application.
	/// </summary>
	internal sealed class PanelsApplication : WindowsApplication
	{
		private readonly string _screenshot;
		private readonly bool _click;
		private readonly bool _menu;

		public PanelsApplication(string screenshot, bool click, bool menu)
		{
			_screenshot = screenshot;
			_click = click;
			_menu = menu;
		}

		public int ExitCode { get; set; }

		protected override void OnRegisterCommands()
		{
			base.OnRegisterCommands();
			RegisterStageCommand(WindowsApplicationStages.Configure.ToString(), new ApplicationStageCommand(Configure));
		}

		private ApplicationCommandResult Configure(ApplicationStage stage)
		{
			Configuration.Mount(ApplicationConfig, new AppConfigProvider());
			return ApplicationCommandResult.Succeded;
		}

		protected override Form CreateMainForm()
		{
			return new MainForm(this, _screenshot, _click, _menu);
		}
	}

	/// <summary>
	/// A panel service for a program with one frame: an activated panel is shown in the frame,
	/// and when a panel closes the frame shows the next one (or nothing).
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

	internal sealed class MainForm : Form
	{
		private readonly PanelsApplication _application;
		private readonly string _screenshot;
		private readonly bool _click;
		private readonly bool _menu;
		private readonly CommandBarMenu _actions;
		private readonly PanelFrame _frame;
		private readonly FramePanelService _panels;
		private readonly GreetingPanel _panel;

		public MainForm(PanelsApplication application, string screenshot, bool click, bool openMenu)
		{
			_application = application;
			_screenshot = screenshot;
			_click = click;
			_menu = openMenu;

			Text = "Jacar panels (" + WindowsApplication.Signature + ")";
			Name = "MainForm";
			StartPosition = FormStartPosition.Manual;
			Location = new Point(0, 0);
			ClientSize = new Size(640, 400);

			// The shared "Actions" menu: a panel that gets the focus lists its toolbar buttons of
			// the same group there (PanelBase.MenuActions); "Document" takes the "Document" group.
			CommandBarMenu actions = _actions = new CommandBarMenu("&Actions") { Visible = false };
			CommandBarMenu documentActions = new CommandBarMenu("&Document") { Group = "Document", Visible = false };
			Ralnevio.Jacar.Application.Services.Add(new ServiceName(typeof(CommandBarMenu), "MenuActions"), actions);
			Ralnevio.Jacar.Application.Services.Add(new ServiceName(typeof(CommandBarMenu), "DocumentMenuActions"), documentActions);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
			menu.Items.Add(file);
			menu.Items.Add(actions.ToolStripItem);
			menu.Items.Add(documentActions.ToolStripItem);

			_frame = new PanelFrame();
			_frame.Dock = DockStyle.Fill;
			_panels = new FramePanelService(_frame);
			Ralnevio.Jacar.Application.Services.Add(typeof(IPanelService), _panels);

			Controls.Add(_frame);
			Controls.Add(menu);
			MainMenuStrip = menu;

			_panel = new GreetingPanel();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_panels.Open(_panel);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			_panel.Focus();
			if (_click || _menu || _screenshot != null)
				BeginInvoke(new MethodInvoker(AfterShown));
		}

		/// <summary>
		/// Lets the layout and painting settle, clicks the action as the user would, and saves the
		/// picture of the form.
		/// </summary>
		private void AfterShown()
		{
			Settle();
			if (_click)
			{
				_panel.SayHello.PerformClick(EventArgs.Empty);
				Settle();
			}
			if (_menu)
			{
				((ToolStripMenuItem)_actions.ToolStripItem).ShowDropDown();
				Settle();
			}

			if (_screenshot != null)
			{
				try
				{
					SaveScreenshot(_screenshot);
					Console.WriteLine("saved " + _screenshot + "; status: " + _panel.Status.Text);
				}
				catch (Exception exc)
				{
					Console.Error.WriteLine("screenshot failed: " + exc);
					_application.ExitCode = 1;
				}
				Close();
			}
		}

		private void Settle()
		{
			for (int i = 0; i < 10; i++)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			Refresh();
		}

		/// <summary>
		/// Copies the form from the screen (the X display under xvfb-run); where that is not
		/// possible the form draws itself into the bitmap.
		/// </summary>
		private void SaveScreenshot(string file)
		{
			// The client area: under Xvfb there is no window manager, so no frame is drawn around it.
			Rectangle bounds = RectangleToScreen(ClientRectangle);
			using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
			{
				try
				{
					using (Graphics g = Graphics.FromImage(bitmap))
						g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
				}
				catch (Exception)
				{
					DrawToBitmap(bitmap, new Rectangle(Point.Empty, bounds.Size));
				}
				bitmap.Save(file, ImageFormat.Png);
			}
		}
	}

	/// <summary>
	/// The panel: a "Say hello" toolbar action and a status item on the frame's toolbar, and a
	/// log of what the action did.
	/// </summary>
	internal sealed class GreetingPanel : PanelBase
	{
		private readonly TextBox _log;
		private int _clicks;

		public GreetingPanel()
		{
			Name = "GreetingPanel";
			Text = "Greeting panel";

			SayHello = new ButtonItem("Say hello") { Description = "Writes a greeting", Group = "" };
			SayHello.Click += new EventHandler(SayHelloClick);
			Status = new StatusItem { Text = "Ready", Width = 300, DrawBorder = false };

			ToolbarItems.Add(SayHello);
			ToolbarItems.Add(new SeparatorItem());
			ToolbarItems.Add(Status);

			_log = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, BackColor = Color.White };
			_log.Text = "Click \"Say hello\" on the toolbar or in the Actions menu.";
			Controls.Add(_log);
		}

		public ButtonItem SayHello { get; private set; }

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			_log.Select(_log.TextLength, 0);
		}

		public StatusItem Status { get; private set; }

		private void SayHelloClick(object sender, EventArgs e)
		{
			_clicks++;
			Status.Text = "Hello from the toolbar action (" + _clicks + ")";
			_log.AppendText(Environment.NewLine + "Hello #" + _clicks + " at " + DateTime.Now.ToLongTimeString());
		}
	}
}
