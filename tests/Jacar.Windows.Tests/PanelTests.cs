using System;
using System.Linq;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Ralnevio.Jacar.Documents.Actions;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Windows;
using Xunit;
using JacarApplication = Ralnevio.Jacar.Application;

namespace Jacar.Windows.Tests
{
	public class PanelTests
	{
		private static LayoutBar FrameToolbar(PanelFrame frame)
		{
			return (LayoutBar)WindowsApplication.LocalityService.GetLocality(frame).GetService(WindowBase.ToolbarServiceName);
		}

		private static string[] Texts(LayoutItemCollection items)
		{
			return items.Cast<LayoutItem>().Select(i => i is SeparatorItem ? "-" : i.Text).ToArray();
		}

		[Fact]
		public void PanelActions_BuildToolbarAndMenuItems()
		{
			using (new TestWindowsApplication())
			using (PanelFrame frame = new PanelFrame())
			{
				CommandBarMenu menu = new CommandBarMenu("Actions");
				ToolStripMenuItem stripMenu = new ToolStripMenuItem("Actions");
				JacarApplication.Services.Add(new ServiceName(typeof(CommandBarMenu), "MenuActions"), menu);
				JacarApplication.Services.Add(new ServiceName(typeof(ToolStripMenuItem), "MenuActions"), stripMenu);
				// A lookup by a name not registered gets the nearest service of the type, so the
				// document menus are registered too (empty: no button is in the "Document" group).
				CommandBarMenu documentMenu = new CommandBarMenu("Document") { Group = "Document" };
				ToolStripMenuItem documentStripMenu = new ToolStripMenuItem("Document");
				JacarApplication.Services.Add(new ServiceName(typeof(CommandBarMenu), "DocumentMenuActions"), documentMenu);
				JacarApplication.Services.Add(new ServiceName(typeof(ToolStripMenuItem), "DocumentMenuActions"), documentStripMenu);
				TestPanel panel = new TestPanel("Orders", "", "Save", "-", "Print");

				// In the frame, the panel's items are on the frame's toolbar.
				frame.ShowWindow(panel);
				LayoutBar toolbar = FrameToolbar(frame);
				Assert.Same(toolbar, panel.Toolbar);
				Assert.Equal(new[] { "Save", "-", "Print" }, Texts(toolbar.Items));

				// Getting the focus lists the toolbar buttons in the shared menus; each entry clicks its button.
				panel.RaiseEnter();
				Assert.True(menu.Visible);
				Assert.Same(panel, menu.Tag);
				Assert.Equal(new[] { "Save", "", "Print" }, menu.Items.Cast<CommandBarItem>().Select(i => i is CommandBarSeparator ? "" : i.Text).ToArray());
				ToolStripItemCollection shown = ((ToolStripMenuItem)menu.ToolStripItem).DropDownItems;
				Assert.Equal(3, shown.Count);
				Assert.IsType<ToolStripSeparator>(shown[1]);
				((CommandBarButton)menu.Items[0]).PerformClick();
				shown[2].PerformClick();
				Assert.Equal(new[] { "Save", "", "Print" }, stripMenu.DropDownItems.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "" : i.Text).ToArray());
				stripMenu.DropDownItems[0].PerformClick();
				Assert.Equal(3, panel.Clicks);
				Assert.False(documentMenu.Visible);
				Assert.Equal(0, documentStripMenu.DropDownItems.Count);

				// An action with sub-actions becomes a submenu; hidden sub-actions and separators as asked.
				int actionRuns = 0;
				JacarAction export = new JacarAction("Export", null);
				export.Items.Add(new JacarAction("To CSV", delegate { actionRuns++; }));
				export.Items.Add(JacarAction.CreateSeparator());
				export.Items.Add(new JacarAction("To XML", delegate { actionRuns++; }) { ShowInMenu = false });
				ToolStripMenuItem exportItem = (ToolStripMenuItem)panel.BuildMenuItem(export);
				Assert.Equal("Export", exportItem.Text);
				Assert.Same(export, exportItem.Tag);
				Assert.Equal(2, exportItem.DropDownItems.Count);
				Assert.IsType<ToolStripSeparator>(exportItem.DropDownItems[1]);
				exportItem.DropDownItems[0].PerformClick();
				Assert.Equal(1, actionRuns);
				Assert.False(panel.BuildMenuItem(new JacarAction("Off", null) { Enabled = false }).Enabled);

				// Losing the focus empties the menus; leaving the frame takes the items off its toolbar.
				panel.RaiseLeave();
				Assert.Equal(0, menu.Items.Count);
				Assert.Equal(0, shown.Count);
				Assert.False(menu.Visible);
				frame.ShowWindow(null);
				Assert.Empty(toolbar.Items);
				Assert.Null(panel.Toolbar);
				panel.Dispose();
			}
		}

		[Fact]
		public void PanelService_OpensAndClosesPanelsInAFrame()
		{
			using (new TestWindowsApplication())
			using (PanelFrame frame = new PanelFrame())
			{
				FramePanelService service = new FramePanelService(frame);
				JacarApplication.Services.Add(typeof(IPanelService), service);
				int activeChanges = 0;
				service.ActiveWindowChanged += delegate { activeChanges++; };
				TestPanel orders = new TestPanel("Orders", "", "Save");
				TestPanel clients = new TestPanel("Clients", "", "Find", "Call");
				LayoutBar toolbar = FrameToolbar(frame);

				service.Open(orders);
				service.Open(clients);
				Assert.Equal(new IPanel[] { clients, orders }, service.Panels.Cast<IPanel>().ToArray());
				Assert.Same(clients, service.ActivePanel);
				Assert.Equal(2, activeChanges);
				Assert.Contains(clients, frame.Controls.Cast<Control>());
				Assert.DoesNotContain(orders, frame.Controls.Cast<Control>());
				Assert.Equal(new[] { "Find", "Call" }, Texts(toolbar.Items));
				Assert.True(frame.FindZone("zTitle").Visible);

				// A panel that refuses stays open.
				clients.AllowClose = false;
				Assert.False(service.Close(clients));
				Assert.Equal(2, service.Panels.Count);

				// Closing the active panel shows and activates the next one, and disposes the closed one.
				clients.AllowClose = true;
				Assert.True(service.Close(clients));
				Assert.True(clients.IsDisposed);
				Assert.Same(orders, service.ActivePanel);
				Assert.Contains(orders, frame.Controls.Cast<Control>());
				Assert.Equal(new[] { "Save" }, Texts(toolbar.Items));

				// The panel closes itself through the service it finds (PanelBase.Close); the frame empties.
				orders.Close();
				Assert.Equal(0, service.Panels.Count);
				Assert.Null(service.ActivePanel);
				Assert.True(orders.IsDisposed);
				Assert.Empty(toolbar.Items);
				Assert.False(frame.FindZone("zTitle").Visible);
			}
		}
	}
}
