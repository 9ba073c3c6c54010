/*
 * Stores Windows Forms window and control layout in a ConfigurationNode tree and restores it from
 * there. Each control gets a node named by the optional prefix plus its Name, with "Layout",
 * "Columns" and "TabPages" child nodes for layout panels, tree grids and tab controls, and child
 * controls nested under their parent's node. The save and load walks build identical paths, so
 * anything written by one must be read by the same route in the other. SaveWindowState stores the
 * form's normal bounds relative to the working area of the monitor it is on, and LoadWindowState
 * maps them back to that monitor or onto the primary screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Ralnevio.Jacar.Configuration;
using Elvezo.Windows.Forms;
using Elvezo.Platform.Windows;

namespace Ralnevio.Jacar.Windows
{
	public sealed class WindowSettings
	{
		/// <summary>
		/// Only static members, so no instances are created.
		/// </summary>
		private WindowSettings()
		{
		}

		#region Save and load layout

		/// <summary>
		/// For each zone, writes Visible, Size and Expanded under the zone's name with spaces
		/// turned into underscores. Nested zones recurse beneath that same node.
		/// </summary>
		private static void SaveLayout( ConfigurationNode node, LayoutZoneCollection zones )
		{
			foreach( LayoutZone zone in zones )
			{
				ConfigurationNode zoneVisibleNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Visible" );
				ConfigurationNode zoneSizeNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Size" );
				ConfigurationNode zoneExpandedNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Expanded" );
				zoneVisibleNode.Value = zone.Visible;
				zoneSizeNode.Value = zone.Size;
				zoneExpandedNode.Value = zone.Expanded;

				// Written under the same underscored name LoadLayout reads it from; the bare name
				// (a space is not allowed in a configuration path) was never read back.
				if( zone.Sizable || zone.Savable )
					node.Combine( zone.Name.Replace( " ", "_" ) ).Value = zone.Size;

				if( zone.Zones.Count > 0 )
					SaveLayout( node.Combine( zone.Name.Replace( " ", "_" ) ), zone.Zones );
			}
		}

		/// <summary>
		/// A Size child node overrides the bare zone value because it is applied after it. Any
		/// failed cast ends the walk silently, so later zones, siblings included, keep their
		/// current settings.
		/// </summary>
		private static void LoadLayout( ConfigurationNode node, LayoutZoneCollection zones )
		{
			try
			{
				foreach( LayoutZone zone in zones )
				{
					ConfigurationNode zoneNode = node.Combine( zone.Name.Replace( " ", "_" ) );

					if( ( zone.Sizable || zone.Savable ) && zoneNode.Value != null )
						zone.Size = (Size) zoneNode.Value;

					ConfigurationNode zoneVisibleNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Visible" );
					if( zoneVisibleNode != null && zoneVisibleNode.Value != null )
						zone.Visible = (bool) zoneVisibleNode.Value;

					ConfigurationNode zoneSizeNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Size" );
					if( zoneSizeNode != null && zoneSizeNode.Value != null && ( zone.Sizable || zone.Savable ) )
						zone.Size = (Size) zoneSizeNode.Value;

					ConfigurationNode zoneExpandedNode = node.Combine( zone.Name.Replace( " ", "_" ) ).Combine( "Expanded" );
					if( zoneExpandedNode != null && zoneExpandedNode.Value != null )
						zone.Expanded = (bool) zoneExpandedNode.Value;

					if( zone.Zones.Count > 0 )
						LoadLayout( zoneNode, zone.Zones );
				}
			}
			catch( Exception )
			{
			}
		}

		#endregion

		#region Save and load grid columns
		private static void SaveGridColumns( ConfigurationNode node, TreeGridBase grid )
		{
			foreach( TreeGridColumn column in grid.Columns )
			{
				if( column.Sizable )
					node[column.ColumnName].Value = column.Width;
			}
		}

		private static void LoadGridColumns( ConfigurationNode node, TreeGridBase grid )
		{
			foreach( TreeGridColumn column in grid.Columns )
			{
				ConfigurationNode valueNode = node[column.ColumnName];
				// A missing value becomes 0 and is skipped. Any stored width of 10 or less is
				// ignored, so 8 leaves the column unchanged while 120 is applied, whether or not
				// the column is Sizable.
				int val = valueNode.Value != null ? (int) valueNode.Value : 0;

				if( val != int.MinValue && val > 10 )
					column.Width = val;
			}
		}

		#endregion

		#region Save and load control layout

		public static void SaveControlSettings( ConfigurationNode parentNode, Control control )
		{
			SaveControlSettings( parentNode, control, null );
		}

		public static void SaveControlSettings( ConfigurationNode parentNode, Control control, string prefix )
		{
			// Nothing is written while a designer hosts the control.
			if( Designer.IsDesignMode( control ) ) return;
			// The attribute is looked up with inheritance, so subclasses of an ignored control
			// type are skipped too, along with all their children.
			if( control !=null && control.GetType().GetCustomAttributes( typeof( ConfigurationIgnoreAttribute ), true ).Length != 0 ) return;

			// The prefix is prepended with no separator: prefix "Main" and name "grid1" give
			// "Maingrid1". The same prefix is passed down to every descendant.
			ConfigurationNode node = parentNode.Combine( prefix != null ? prefix + control.Name : control.Name );

			ILayoutPanel layoutPanel = control as ILayoutPanel;
			if( layoutPanel != null && layoutPanel.LayoutProvider != null )
				SaveLayout( node.Combine( "Layout" ), layoutPanel.LayoutProvider.Zones );

			TreeGridBase grid = control as TreeGridBase;
			if( grid != null )
				SaveGridColumns( node.Combine( "Columns" ), grid );

			Elvezo.Windows.Forms.TabControl tab = control as Elvezo.Windows.Forms.TabControl;
			if ( tab != null )
			{
				// Tab pages are stored under a separate "TabPages" node, so their names only need
				// to be unique within that tab control. Pages are taken as Windows Forms pages, so
				// a plain TabPage added to an Elvezo tab control does not break the walk.
				foreach( System.Windows.Forms.TabPage page in tab.TabPages )
					SaveControlSettings( node.Combine( "TabPages" ), page, prefix );
			}

			// Children are stored beneath this control's node, so the path follows the control
			// hierarchy. Two siblings with the same Name share one node.
			foreach( Control child in control.Controls )
				SaveControlSettings( node, child, prefix );
		}

		public static void LoadControlSettings( ConfigurationNode parentNode, Control control )
		{
			LoadControlSettings( parentNode, control, null );
		}

		public static void LoadControlSettings( ConfigurationNode parentNode, Control control, string prefix )
		{
			if( Designer.IsDesignMode( control ) ) return;
			if( control != null && control.GetType().GetCustomAttributes( typeof( ConfigurationIgnoreAttribute ), true ).Length != 0 ) return;

			ConfigurationNode node = parentNode.Combine( prefix != null ? prefix + control.Name : control.Name );

			// Layout is suspended while sizes, widths and tab pages are restored, and resumed once
			// the whole subtree is done.
			control.SuspendLayout();

			ILayoutPanel layoutPanel = control as ILayoutPanel;
			if( layoutPanel != null && layoutPanel.LayoutProvider != null )
				LoadLayout( node.Combine( "Layout" ), layoutPanel.LayoutProvider.Zones );
			
			TreeGridBase grid = control as TreeGridBase;
			if( grid != null )
				LoadGridColumns( node.Combine( "Columns" ), grid );

			Elvezo.Windows.Forms.TabControl tab = control as Elvezo.Windows.Forms.TabControl;
			if( tab != null )
			{
				// The same "TabPages" path and page type as on save, so page settings are read
				// from where they were written.
				foreach( System.Windows.Forms.TabPage page in tab.TabPages )
					LoadControlSettings( node.Combine( "TabPages" ), page, prefix );
			}
			
			foreach( Control child in control.Controls )
				LoadControlSettings( node, child, prefix );
			control.ResumeLayout();
		}

		#endregion

		#region Save and load window state

		public static void SaveWindowState( ConfigurationNode parentNode, Form form )
		{
			SaveWindowState( parentNode, form, null );
		}

		public static void SaveWindowState( ConfigurationNode parentNode, Form form, string prefix )
		{
			// GetWindowPlacement needs a window handle; a form whose handle has not been created
			// saves nothing at all.
			if( form.IsHandleCreated )
			{

    		ConfigurationNode formNode = parentNode.Combine( prefix != null ? prefix + form.Name : form.Name );
				ConfigurationNode placementNode = formNode.Combine( "Placement" );

				WindowPlacement placement = new WindowPlacement();
				// Win32 requires the length field to hold the structure's size before the call.
				placement.Length = Marshal.SizeOf( placement );
				WindowsAPI.GetWindowPlacement( new HandleRef( form, form.Handle ), ref placement );

				// NormalRect holds the restored bounds, so a maximized or minimized form still
				// saves its normal size. The left/top/right/bottom values are turned into position
				// and size.
				Rectangle rect = new Rectangle( placement.NormalRect.Left, placement.NormalRect.Top, placement.NormalRect.Right - placement.NormalRect.Left, placement.NormalRect.Bottom - placement.NormalRect.Top );

				Screen screen = Screen.FromControl( form );
				string displayName = screen.DeviceName;
				// The device name is cut at its first NUL character, the same way the load path
				// trims it before comparing.
				int pos = displayName.IndexOf( '\0' );
				if( pos > 0 )
					displayName = displayName.Substring( 0, pos );

				// Stored relative to the monitor's working area: a form at X 2000 on a monitor
				// whose working area starts at 1920 is saved as 80.
				rect.Offset( -screen.WorkingArea.X, -screen.WorkingArea.Y );

				placementNode["monitor"].Value = displayName;
				placementNode["rectangle"].Value = rect;

				placementNode["state"].Value = form.WindowState;
				placementNode["scale"].Value = form.AutoScaleBaseSize;

				// The form becomes a child node named after itself under formNode; LoadWindowState
				// reads control settings through the same path.
				SaveControlSettings( formNode, form );
			}
		}

		public static bool LoadWindowState( ConfigurationNode parentNode, Form form )
		{
			return LoadWindowState( parentNode, form, null );
		}

		public static bool LoadWindowState( ConfigurationNode parentNode, Form form, string prefix )
		{
			return LoadWindowState( parentNode, form, true, prefix );
		}

		public static bool LoadWindowState( ConfigurationNode parentNode, Form form, bool loadControlSettings )
		{
			return LoadWindowState( parentNode, form, loadControlSettings, null );
		}

		/// <summary>
		/// Returns false only when the form ends up minimized. With no stored rectangle, the form's
		/// bounds and state are left alone.
		/// </summary>
		public static bool LoadWindowState( ConfigurationNode parentNode, Form form, bool loadControlSettings, string prefix )
		{
			ConfigurationNode formNode = parentNode.Combine( prefix != null ? prefix + form.Name : form.Name );
			ConfigurationNode placementNode = formNode.Combine( "Placement" );

			object val = placementNode["rectangle"].Value;
			if( val != null )
			{
				Rectangle rect = (Rectangle) val;

				object val2 = placementNode["monitor"].Value;
				bool valid = false;
				if( val2 != null )
				{
					string displayName = (string) val2;
					if( displayName != null )
					{
						// Finds the saved monitor by trimmed device name and adds its working-area
						// origin back, so a stored 80 becomes 2000 again.
						foreach( Screen screen in Screen.AllScreens )
						{
							string dn = screen.DeviceName;
							int pos = dn.IndexOf( '\0' );
							if( pos > 0 )
								dn = dn.Substring( 0, pos );

							if( dn == displayName )
							{
								valid = true;
								rect.Offset( screen.WorkingArea.Location );
								break;
							}
						}
					}
				}

				// Manual start position makes Windows Forms keep the bounds set below.
				form.StartPosition = FormStartPosition.Manual;

				// The saved monitor is gone, so the rectangle keeps its offset but is moved onto
				// the primary working area. With a working area right edge of 1920, a Left of 1900
				// is at least 1870, so the form is moved to 1920 minus its width. The size is
				// never changed.
				if( !valid )
				{
					if( rect.Left >= Screen.PrimaryScreen.WorkingArea.Right - 50 )
						rect = new Rectangle( Screen.PrimaryScreen.WorkingArea.Right - rect.Width, rect.Top, rect.Width, rect.Height );

					if( rect.Top <= Screen.PrimaryScreen.WorkingArea.Top )
						rect = new Rectangle( rect.Left, Screen.PrimaryScreen.WorkingArea.Top, rect.Width, rect.Height );

					// A form lying wholly left of the working area is moved to its left edge.
					if( rect.Left + rect.Width <= Screen.PrimaryScreen.WorkingArea.Left )
						rect = new Rectangle( Screen.PrimaryScreen.WorkingArea.Left, rect.Top, rect.Width, rect.Height );

					if( rect.Top + rect.Height <= Screen.PrimaryScreen.WorkingArea.Top )
						rect = new Rectangle( rect.Left, Screen.PrimaryScreen.WorkingArea.Top, rect.Width, rect.Height );
				}

				form.Bounds = rect;

				// Scale and window state are applied after the bounds.
				object scale = placementNode["scale"].Value;
				if( scale != null )
					form.AutoScaleBaseSize = (Size) scale;

				object state = placementNode["state"].Value;
				if( state != null )
					form.WindowState = (FormWindowState) state;

			}

			if( loadControlSettings )
				LoadControlSettings( formNode, form );
			return form.WindowState != FormWindowState.Minimized;
		}
		#endregion
	}
}
