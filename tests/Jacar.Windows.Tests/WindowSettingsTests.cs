/*
 * Saves a form's control settings into an XML-backed configuration node. A second application
 * instance then loads them back, together with a window placement written by hand, and checks
 * sizes, column widths and bounds. Disposing the first application writes the file the second one
 * reads, so the two using blocks must run in this order against one path. The form holds a zone
 * layout, a grid inside a tab page, and a layout whose class carries ConfigurationIgnore, so the
 * test also shows which settings are left out.
 */
using System.Drawing;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Windows;
using Xunit;
using JacarApplication = Ralnevio.Jacar.Application;

namespace Jacar.Windows.Tests
{
	public class WindowSettingsTests
	{
		/// <summary>
		/// Any panel of this type is skipped on save, so the Ignored layout shows its constructed
		/// width after the reload.
		/// </summary>
		[ConfigurationIgnore]
		private sealed class IgnoredPanel : LayoutPanel
		{
		}

		/// <summary>
		/// A form with a zone layout, a tab page holding a grid, and a layout whose settings are
		/// never saved.
		/// </summary>
		private sealed class OrdersForm : Form
		{
			public readonly LayoutPanel Layout = NewLayout("Layout");
			public readonly TreeGrid Grid = new TreeGrid { Name = "Grid" };
			/// <summary>
			/// Built with the same zones as Layout but on an IgnoredPanel, so the only difference
			/// between the two is the attribute.
			/// </summary>
			public readonly LayoutPanel Ignored = NewLayout("Ignored", new IgnoredPanel());

			public OrdersForm()
			{
				Name = "OrdersForm";
				Grid.Columns.Add(new TreeGridColumn { ColumnName = "Number", Width = 80 });
				Grid.Columns.Add(new TreeGridColumn { ColumnName = "Fixed", Width = 50, Sizable = false });
				Elvezo.Windows.Forms.TabControl tabs = new Elvezo.Windows.Forms.TabControl { Name = "Tabs" };
				Elvezo.Windows.Forms.TabPage page = new Elvezo.Windows.Forms.TabPage("Rows") { Name = "Rows" };
				page.Controls.Add(Grid);
				tabs.TabPages.Add(page);
				Controls.Add(Layout);
				Controls.Add(tabs);
				Controls.Add(Ignored);
			}

			/// <summary>
			/// Gives each panel the same two zones: a sizable side bar 150 wide and a non-sizable
			/// spring main zone. Any difference after reload therefore comes from the saving rules
			/// and not from the setup.
			/// </summary>
			private static LayoutPanel NewLayout(string name, LayoutPanel panel = null)
			{
				panel = panel ?? new LayoutPanel();
				panel.Name = name;
				LayoutProvider provider = new LayoutProvider();
				provider.Zones.Add(new LayoutZone("Side bar", 150, 100) { Sizable = true });
				provider.Zones.Add(new LayoutZone("main", 100, 100) { Spring = true, Sizable = false });
				panel.LayoutProvider = provider;
				return panel;
			}

			public LayoutZone Side(LayoutPanel panel)
			{
				return panel.FindZone("Side bar");
			}
		}

		[Fact]
		public void WindowSettings_SaveAndLoadThroughTheConfigurationService()
		{
			using (TempFolder temp = new TempFolder())
			{
				string file = temp.File("windows.xml");
				using (new TestWindowsApplication())
				using (OrdersForm form = new OrdersForm())
				{
					JacarApplication.Configuration.Mount("/windows", new XmlConfigProvider(file, true));
					// These values differ from the defaults (150 wide and expanded; 80 and 50 for
					// the columns), so the reload shows which ones were stored.
					form.Side(form.Layout).Width = 220;
					form.Side(form.Layout).Expanded = false;
					form.Side(form.Ignored).Width = 260;
					form.Grid.Columns[0].Width = 140;
					form.Grid.Columns[1].Width = 70;

					WindowSettings.SaveControlSettings(JacarApplication.Configuration["/windows"], form);

					// The key follows control names down the tree, including TabPages under the
					// tab control, and the space in "Side bar" becomes "_".
					Assert.Equal(new Size(220, 100), JacarApplication.Configuration.GetValue("/windows/OrdersForm/Layout/Layout/Side_bar/Size"));
					Assert.Equal(140, JacarApplication.Configuration.GetValue("/windows/OrdersForm/Tabs/TabPages/Rows/Grid/Columns/Number"));
					// The Fixed column is not Sizable, so no width is stored for it.
					Assert.Null(JacarApplication.Configuration.GetValue("/windows/OrdersForm/Tabs/TabPages/Rows/Grid/Columns/Fixed"));
					Assert.Null(JacarApplication.Configuration.GetValue("/windows/OrdersForm/Ignored/Layout/Side_bar/Size"));
				}   // disposing the application writes the file

				using (new TestWindowsApplication())
				using (OrdersForm form = new OrdersForm())
				{
					JacarApplication.Configuration.Mount("/windows", new XmlConfigProvider(file, true));
					ConfigurationNode windows = JacarApplication.Configuration["/windows"];

					// The placement is saved from the native window (GetWindowPlacement, Windows only);
					// here it is written as SaveWindowState writes it, relative to the monitor.
					ConfigurationNode placement = windows.Combine("OrdersForm").Combine("Placement");
					placement["monitor"].Value = Screen.PrimaryScreen.DeviceName;
					placement["rectangle"].Value = new Rectangle(30, 40, 500, 300);
					placement["state"].Value = FormWindowState.Normal;

					// SaveWindowState keeps the control settings under the form's placement node;
					// these were saved on their own, so they are loaded on their own.
					Assert.True(WindowSettings.LoadWindowState(windows, form, false));
					WindowSettings.LoadControlSettings(windows, form);

					Rectangle area = Screen.PrimaryScreen.WorkingArea;
					// The bounds are the saved rectangle offset by the working area's origin: a
					// working area at (0, 24) would give (30, 64, 500, 300).
					Assert.Equal(new Rectangle(area.X + 30, area.Y + 40, 500, 300), form.Bounds);
					Assert.Equal(FormStartPosition.Manual, form.StartPosition);
					Assert.Equal(220, form.Side(form.Layout).Width);
					Assert.False(form.Side(form.Layout).Expanded);
					// The 260 was never saved, so the panel keeps the 150 it was built with.
					Assert.Equal(150, form.Side(form.Ignored).Width);
					Assert.Equal(140, form.Grid.Columns[0].Width);
					// It keeps 50 rather than the 70 set before the save, because no width was
					// stored for it.
					Assert.Equal(50, form.Grid.Columns[1].Width);
				}
			}
		}
	}
}
