// Shows the Elvezo.Windows.Forms controls in one window, used as another program would use them.
//   mono ControlsExample.exe [--screenshot|--wizard|--options out.png]
// With a switch it saves the window (or the wizard: out.png, Next, out-page2.png; or the options dialog)
// once shown and laid out, and exits; under Xvfb: xvfb-run -a mono ControlsExample.exe --screenshot x.png
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Elvezo;
using Elvezo.Windows.Forms;

namespace ControlsExample
{
	/// <summary>The library's wizard: its welcome page, then one page of our own.</summary>
	internal sealed class DemoWizard : WizardDialog
	{
		public DemoWizard()
		{
			Text = "Demo wizard";
			WizardPageWelcome welcome = wizardPanel.Controls.OfType<WizardPageWelcome>().Single();
			welcome.Title = "Welcome to the demo wizard"; welcome.Description = "This wizard sets the working hours.";
			welcome.ShowIcon = false;
			using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, 164, 308), Color.SteelBlue, Color.LightSteelBlue, 90f))
				welcome.HeaderImage = MainForm.Draw(164, 308, g => g.FillRectangle(brush, 0, 0, 164, 308));
			WizardPage page = new WizardPage { Title = "Working hours", Description = "Choose when the shift starts." };
			page.Controls.AddRange(new Control[] { new Label { Text = "Shift starts at:", Location = new Point(24, 24), AutoSize = true },
				new TimePickerBox { Location = new Point(140, 20), Width = 80, Value = new TimeValue(8, 30, 0) } });
			wizardPanel.Controls.Add(page);
		}
	}

	/// <summary>Control of an options page: Load shows the stored greeting, Save keeps the edited one.</summary>
	internal sealed class GreetingEditor : UserControl, IOptionEditor
	{
		public static string Greeting = "Hello";
		private readonly TextBox _box = new TextBox { Location = new Point(12, 32), Width = 260 };

		public GreetingEditor()
		{
			Size = new Size(300, 80);
			Controls.AddRange(new Control[] { new Label { Text = "Greeting shown at start:", Location = new Point(12, 10), AutoSize = true }, _box });
		}
		void IOptionEditor.Load() { _box.Text = Greeting; }
		void IOptionEditor.Save() { Greeting = _box.Text; }
	}

	internal sealed class MainForm : Form
	{
		private readonly StatusItem _status = new StatusItem { Text = "Ready", Width = 150 };

		public MainForm()
		{
			Text = "Elvezo.Windows.Forms controls"; ClientSize = new Size(900, 600);
			// Side bar in Stack layout: a category with two buttons and a link, a collapsed category, a separator, a status.
			LayoutBar bar = new LayoutBar { LayoutStyle = LayoutStyle.Stack, BackColor = Color.FromArgb(232, 238, 247) };
			ButtonItem wizard = new ButtonItem("Open wizard…"), options = new ButtonItem("Options…");
			LinkButtonItem link = new LinkButtonItem("Say the greeting");
			wizard.Click += (s, e) => ShowWizard(null); options.Click += (s, e) => ShowOptions(null);
			link.Click += (s, e) => _status.Text = GreetingEditor.Greeting;
			CategoryItem dialogs = new CategoryItem("Dialogs"), more = new CategoryItem("More (collapsed)") { Expanded = false };
			dialogs.Items.AddRange(new LayoutItem[] { wizard, options, link });
			more.Items.Add(new ButtonItem("Not shown until expanded"));
			bar.Items.AddRange(new LayoutItem[] { dialogs, more, new SeparatorItem(), _status });
			// Tree grid: three columns, rows nested three levels deep, tree lines and +/- images.
			TreeGrid grid = new TreeGrid { TreeLines = true, Indent = 14, TreeImageList = new ImageList { ImageSize = new Size(9, 9) } };
			grid.Columns.AddRange(new[] { new TreeGridColumn { ColumnName = "Item", Title = "Item", IsTreeColumn = true, Width = 260 },
				new TreeGridColumn { ColumnName = "Qty", Title = "Qty", Width = 80, Alignment = StringAlignment.Far },
				new TreeGridColumn { ColumnName = "Price", Title = "Price", Width = 100, Alignment = StringAlignment.Far } });
			TreeGridRow[] parents = new TreeGridRow[3];   // '>' per level below the top
			foreach (string line in new[] { "Fruit|14|", ">Apples|10|1.20", ">Pears|4|2.10", "Vegetables|25|", ">Carrots|5|0.60", ">Potatoes|20|",
				">>Red|12|0.45", ">>White|8|0.40", "Bread (no subrows)|3|1.75", "Drinks (collapsed)|9|", ">Juice|6|1.10" })
			{
				int level = line.Length - line.TrimStart('>').Length;
				TreeGridRow row = parents[level] = new TreeGridRow();
				(level == 0 ? grid.Rows : parents[level - 1].Rows).Add(row);   // a row gets its cells when it joins the grid
				string[] texts = line.TrimStart('>').Split('|');
				for (int c = 0; c < texts.Length; c++) row.GetColumnData()[c].Text = texts[c];
			}
			grid.ExpandAll();
			parents[0].Expanded = false;   // Drinks
			foreach (string sign in new[] { "", "+", "-" })   // tree images: 0 leaf, 1 collapsed, 2 expanded
				grid.TreeImageList.Images.Add(Draw(9, 9, g => { if (sign == "") return;
					g.Clear(Color.White); g.DrawRectangle(Pens.Gray, 0, 0, 8, 8); g.DrawLine(Pens.Black, 2, 4, 6, 4);
					if (sign == "+") g.DrawLine(Pens.Black, 4, 2, 4, 6); }));
			// Picture list: one row of generated pictures, the second selected.
			PictureListView pictures = new PictureListView { Horizontal = true, ImageSize = new Size(72, 48), MinImageSize = new Size(72, 48), SelectedColor = Color.LightSkyBlue };
			Color[] colors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple };
			using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
				for (int i = 0; i < colors.Length; i++)
					pictures.Items.Add("Picture " + (i + 1), Draw(72, 48, g => { g.Clear(colors[i]);
						g.FillEllipse(Brushes.White, 6, 6, 36, 36); g.DrawString((i + 1).ToString(), font, Brushes.Black, 15, 12); }));
			pictures.SelectedIndex = 1;
			// Time box and the value it parsed.
			FlowLayoutPanel timeRow = new FlowLayoutPanel { Padding = new Padding(4, 6, 0, 0) };
			TimePickerBox time = new TimePickerBox { Width = 70, DispalyError = true, TimeChangeStep = 15 };
			Label parsed = new Label { AutoSize = true, Padding = new Padding(0, 4, 0, 0) };
			time.ValueChanged += (s, e) => parsed.Text = "Value: " + time.Value.Hours + " h " + time.Value.Minutes + " min";
			time.Value = new TimeValue(1, 30, 0);
			timeRow.Controls.AddRange(new Control[] { new Label { Text = "Time (h:mm, hmm or hours):", AutoSize = true, Padding = new Padding(0, 4, 0, 0) }, time, parsed });
			// Zone panel: the side bar on the left; grid, pictures and time box stacked on the right.
			LayoutProvider provider = new LayoutProvider();
			IndentSize gap = new IndentSize(3, 3, 3, 3);
			LayoutZone main = new LayoutZone("main", 1, 100) { Spring = true, LayoutStyle = LayoutStyle.Vertical };
			main.Zones.AddRange(new[] { new LayoutZone("grid", 100, 1) { Spring = true, Padding = gap },
				new LayoutZone("pictures", 100, 110) { Padding = gap, BorderColor = Color.Gray }, new LayoutZone("time", 100, 36) { Padding = gap } });
			provider.Zones.AddRange(new[] { new LayoutZone("side", 210, 100) { Padding = gap, BorderColor = Color.Gray }, main });
			LayoutPanel panel = new LayoutPanel { Dock = DockStyle.Fill, LayoutProvider = provider };
			panel.Controls.AddRange(new Control[] { bar, grid, pictures, timeRow });
			panel.SetZone(bar, "side"); panel.SetZone(grid, "grid"); panel.SetZone(pictures, "pictures"); panel.SetZone(timeRow, "time");
			Controls.Add(panel);
		}

		public static Bitmap Draw(int width, int height, Action<Graphics> paint)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap)) paint(g);
			return bitmap;
		}

		/// <summary>Opens the wizard; with a file, saves it, steps to the next page, saves that too and closes.</summary>
		public void ShowWizard(string file)
		{
			using (DemoWizard wizard = new DemoWizard())
			{
				if (file != null)
					wizard.Shown += (s, e) => After(() =>
					{
						Save(wizard, file);
						wizard.Controls.OfType<WizardPanel>().Single().Buttons["next"].PerformClick();
						After(() => { Save(wizard, file.Replace(".png", "-page2.png")); wizard.Close(); });
					});
				_status.Text = wizard.ShowDialog(this) == DialogResult.OK ? "Wizard finished" : "Wizard cancelled";
			}
		}

		/// <summary>Opens the options dialog; with a file, saves the dialog's form and closes it.</summary>
		public void ShowOptions(string file)
		{
			OptionsDialog dialog = new OptionsDialog { DialogCaption = "Options", OkButtonText = "OK", CancelButtonText = "Cancel", ApplyButtonText = "Apply" };
			dialog.Pages.Add(new OptionsDialogPage("Greeting", "What the program says", "General", new GreetingEditor()));
			if (file != null)
				After(() => { Form form = Application.OpenForms.OfType<OptionsForm>().First(); Save(form, file); form.Close(); });
			_status.Text = dialog.ShowDialog(this) == DialogResult.OK ? "Options saved" : "Options unchanged";
		}

		/// <summary>Runs the step on the UI thread a second later (also while a modal dialog is open).</summary>
		public static void After(Action step)
		{
			Timer timer = new Timer { Interval = 1000 };
			timer.Tick += (s, e) => { timer.Dispose(); step(); };
			timer.Start();
		}

		/// <summary>Saves the client area, copied from the (X) screen: Mono's DrawToBitmap leaves out the children.</summary>
		public static void Save(Control control, string file)
		{
			control.Refresh();
			using (Bitmap bitmap = new Bitmap(control.ClientSize.Width, control.ClientSize.Height))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.ClientSize);
				bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
			}
			Console.WriteLine("saved " + file);
		}

		[STAThread]
		public static int Main(string[] args)
		{
			string mode = args.Length == 2 ? args[0] : null, file = args.Length == 2 ? args[1] : null;
			if (args.Length != 0 && !new[] { "--screenshot", "--wizard", "--options" }.Contains(mode))
			{ Console.Error.WriteLine("usage: ControlsExample.exe [--screenshot|--wizard|--options <file.png>]"); return 2; }
			Application.EnableVisualStyles();
			MainForm form = new MainForm();
			if (mode != null)
				form.Shown += (s, e) => After(() =>
				{
					if (mode == "--screenshot") Save(form, file);
					else if (mode == "--wizard") form.ShowWizard(file);
					else form.ShowOptions(file);
					form.Close();
				});
			Application.Run(form);
			return 0;
		}
	}
}
