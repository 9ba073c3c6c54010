/*
 * Arranges child controls in a tree of rectangular layout zones supplied by a LayoutProvider, and
 * lets the user resize zones by dragging the padding gaps between them. Recalculate walks the zone
 * tree through ProcessZones into a flat list of ZoneData rectangles. OnPaint fills and outlines
 * those rectangles, and OnLayout moves each control mapped to a zone name onto its rectangle. As
 * an extender provider it gives each child control a Zone property, stored in a name-to-control
 * table that OnLayout reads. Recalculation can be batched with SuspendRecalculate and
 * ResumeRecalculate, and any provider property change triggers a recalculate, layout and repaint.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Ralnevio.Common.ExtensionMethods;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Summary description for LayoutPanel.
	/// </summary>
	[DesignerAttribute( "System.Windows.Forms.Design.UserControlDocumentDesigner, System.Design", typeof(IRootDesigner) )]
	[ProvideProperty( "Zone" , typeof (Control) )]
	public class LayoutPanel : ContainerControl, IExtenderProvider, ILayoutPanel
	{
		/// <summary>
		/// One computed entry per zone. Rect is the zone's client-area rectangle after padding.
		/// Visible false marks a hidden zone or a descendant of one; its Rect is empty and OnLayout
		/// hides its mapped control.
		/// </summary>
		protected class ZoneData
		{
			public LayoutZone Zone;
			public Rectangle Rect;
			public Boolean Visible;
		}

		/// <summary>
		/// Source of the zone tree. Its Size also records the ClientSize used by the last
		/// Recalculate, which OnPaint and OnLayout compare against to detect a resize.
		/// </summary>
		private LayoutProvider _layout;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Maps zone name to Control and is filled by SetZone; there is one control per name, so
		/// assigning a name again replaces the earlier control.
		/// </summary>
		private Hashtable _zoneMappings = new Hashtable();
		/// <summary>
		/// Flat pre-order list of ZoneData that each Recalculate rebuilds from scratch; a parent's
		/// entry comes before its children's.
		/// </summary>
		private System.Collections.ArrayList _zoneList = new System.Collections.ArrayList();
		private Boolean _showZoneBorders = false;
		/// <summary>
		/// Nesting depth of SuspendRecalculate calls; Recalculate does nothing while it is above
		/// zero.
		/// </summary>
		private int _suspendCount = 0;

		public LayoutPanel()
		{
			InitializeComponent();
			// Double buffering with user painting lets OnPaint draw every zone in one pass without
			// flicker.
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		protected override Size DefaultSize
		{
			get
			{
				return new Size(300, 300);
			}
		}

		#region Properties

		[DesignOnly( true )]
		public Boolean ShowZoneBorders
		{
			get
			{
				return _showZoneBorders;
			}

			set
			{
				// Borders change how far child zones and mapped controls are inset, so positions
				// are rebuilt, controls are moved and the panel is repainted.
				_showZoneBorders = value;
				Recalculate();
				PerformLayout();
				Invalidate();
			}
		}

		[
		Bindable(false),
		Browsable(false),
		EditorBrowsable( EditorBrowsableState.Never )
		]
		public override String Text
		{
			get
			{
				return base.Text;
			}

			set
			{
				base.Text = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never ),
		Browsable( false )]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}

			remove
			{
				base.TextChanged -= value;
			}
		}

		[DefaultValue( null )]
		public LayoutProvider LayoutProvider
		{
			get
			{
				return _layout;
			}

			set
			{
				// Detach from the old provider first so that its later changes no longer
				// recalculate this panel.
				if ( _layout != null )
					_layout.PropertyChanged -=new PropertyChangedEventHandler(ZoneChanged);

				_layout = value;

				if ( _layout != null )
					_layout.PropertyChanged +=new PropertyChangedEventHandler(ZoneChanged);

				Recalculate();
				PerformLayout();
				Refresh();
			}
		}

		#endregion Properties

		#region Overrides

		protected override void Dispose( Boolean disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Overrides

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#region Zone Operations

		private void AddZone( LayoutZone zone, Rectangle p )
		{
			ZoneData data = new ZoneData();
			data.Zone = zone;
			data.Rect = p;
			data.Visible = true;
			_zoneList.Add( data );
		}

		/// <summary>
		/// Records a hidden zone and, recursively, all its descendants with empty bounds, so
		/// OnLayout can hide every control mapped under it. Hidden zones are never passed to
		/// ProcessZones, so their children never get a rectangle.
		/// </summary>
		private void AddInvisible( LayoutZone zone )
		{
			ZoneData data = new ZoneData();
			data.Zone = zone;
			data.Rect = Rectangle.Empty;
			data.Visible = false;
			_zoneList.Add( data );

			foreach ( LayoutZone child in zone.Zones )
				AddInvisible( child );
		}

		/// <summary>
		/// Lays out one level of sibling zones along the axis given by style inside r, appending an
		/// entry per zone and recursing into each visible zone's children with that zone's own
		/// LayoutStyle. Non-Spring zones keep their size, and Spring zones share what remains in
		/// proportion to their size along the axis.
		/// </summary>
		private void ProcessZones(Rectangle r, LayoutZoneCollection zones, LayoutStyle style)
		{
			// position zone currently being evaluated
			int position = 0;

			// total size available for processing, based on bounding box size and style
			int total = 0;
			if ( style == LayoutStyle.Horizontal )
				total = r.Width;
			else
				total = r.Height;

			// running sum of all 'flexible' zone sizes
			int flex = 0;
			// running sum of all 'fixed' zone sizes
			int fixedSize = 0;

			// running sum of all zones sizes
			int actualSize = 0;

			// compute total size of all non-Spring zones and of all Spring zones,
			// as well as total minimum size of all zones
			foreach ( LayoutZone zone in zones )
			{
				// Hidden zones take no space along the axis.
				if ( !zone.Visible )
					continue;

				if ( style == LayoutStyle.Horizontal )
					actualSize += zone.MinSize.Width;
				else
					actualSize += zone.MinSize.Height;

				if ( zone.Spring )
				{
					if ( style == LayoutStyle.Horizontal )
						flex += zone.Width;
					else
						flex += zone.Height;
				}
				else
				{
					if ( style == LayoutStyle.Horizontal )
						fixedSize += zone.Width;
					else
						fixedSize += zone.Height;
				}
			}

			// ensure flex is non-zero to prevent divide-by-zero
			if ( flex == 0 )
			{
				// With no Spring zones the weight is never applied; 1 just keeps the division
				// defined.
				flex = 1;
			}

			// compute "weight" of each flex unit
			double weight = (double)(total - fixedSize) / (double)flex;

			// process
			foreach ( LayoutZone zone in zones )
			{
				// invisible zones are added without bounds
				if ( !zone.Visible )
				{
					AddInvisible( zone );
					continue;
				}

				// start initial rectangle
				Rectangle zoneRect = r;
				Size zoneSize = zone.Size;

				// increase size of spring block
				if ( zone.Spring )
				{
					// A Spring zone's axis size is scaled by weight. Example: width 300,
					// non-Spring zones totalling 100, and Spring zones of width 1 and 3 give flex
					// 4 and weight 50, so the Spring zones become 50 and 150 pixels. The int cast
					// truncates, so fractional weights can leave a few pixels unfilled.
					if ( style == LayoutStyle.Horizontal )
						zoneSize = new Size( (int)(zoneSize.Width * weight), zoneSize.Height );
					else
						zoneSize = new Size( zoneSize.Width, (int)(zoneSize.Height * weight) );
				}

				// offset rect by position
				if ( style == LayoutStyle.Horizontal )
					zoneRect.Offset( position, 0 );
				else
					zoneRect.Offset( 0, position );

				// FitParent stretches the cross-axis size to the bounding rectangle instead of
				// using the zone's own size.
				if ( zone.FitParent )
				{
					if ( style == LayoutStyle.Horizontal )
						zoneRect.Size = new Size( zoneSize.Width, r.Height );
					else
						zoneRect.Size = new Size( r.Width, zoneSize.Height );
				}
				else
					zoneRect.Size = zoneSize;

				// offset rect by padding
				zoneRect.Offset( zone.Padding.Left, zone.Padding.Top );
				// Padding is taken out of the zone's own rectangle, not added between zones, so it
				// forms the gap that OnMouseMove and OnMouseDown treat as a drag handle.
				zoneRect.Width = zoneRect.Width - zone.Padding.HSpace;
				zoneRect.Height = zoneRect.Height - zone.Padding.VSpace;

				// add zone
				AddZone( zone, zoneRect );

				// zone has children, add them too and offset by borders if needed
				if ( zone.Zones.Count > 0 )
				{
					// Children are inset by one pixel on each side so they do not cover the
					// one-pixel border that OnPaint draws around this zone.
					if (zone.BorderColor != Color.Transparent || this._showZoneBorders == true)
					{
						zoneRect.Width -= 2;
						zoneRect.Height -= 2;
						zoneRect.Offset( 1, 1 );
					}

					ProcessZones( zoneRect, zone.Zones, zone.LayoutStyle );
				}

				// increase position for next zone
				if ( style == LayoutStyle.Horizontal )
					position += zoneSize.Width;
				else
					position += zoneSize.Height;
			}
		}
		/// <summary>
		/// Calls nest: after two SuspendRecalculate calls, only the second ResumeRecalculate
		/// recalculates.
		/// </summary>
		public void SuspendRecalculate()
		{
			_suspendCount++;
		}

		public void ResumeRecalculate()
		{
			ResumeRecalculate(true);
		}

		/// <summary>
		/// The count never drops below zero, so an unmatched resume leaves it at zero. Passing
		/// false leaves recalculation to the next resize, property change or explicit call.
		/// </summary>
		public void ResumeRecalculate(Boolean forceRecalculate)
		{
			if ( _suspendCount > 0 )
				_suspendCount--;

			if (forceRecalculate == true && _suspendCount == 0)
			{
				Recalculate();
				Invalidate(false);
			}
		}
		/// <summary>
		/// Rebuilds _zoneList from the provider's zones after sizing the provider to ClientSize.
		/// With no provider the list stays empty, so nothing is painted or positioned.
		/// </summary>
		protected void Recalculate()
		{
			// don't recalculate if we're suspended
			if ( _suspendCount > 0 )
				return;

			// clear zone list
			_zoneList.Clear();

			// calculate
			if ( _layout != null )
			{
				// update size
				_layout.Size = ClientSize;

				// process zones
				try
				{
					ProcessZones( ClientRectangle, _layout.Zones, _layout.LayoutStyle );
				}
				catch (Exception)
				{
					// for some reason the LayoutPanel tries to 
					// recalc before being properly initialized...
				}
			}
		}

		#endregion

		#region Overrides

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );

			// A size mismatch means the panel was resized since the last Recalculate.
			if ( _layout != null && _layout.Size != ClientSize )
				Recalculate();

			foreach ( ZoneData zone in _zoneList )
			{
				if ( zone.Visible )
				{
					LayoutZone lz = zone.Zone;
					Rectangle rect = zone.Rect;

					// fill bounds
					if ( lz.FillColor != Color.Transparent )
					{
						using ( SolidBrush brush = new SolidBrush(lz.FillColor) )
						{
							e.Graphics.FillRectangle( brush, rect );
						}
					}

					// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps
					// the outline inside the zone.
					rect.Width--;
					rect.Height--;

					// border zone
					if ( lz.BorderColor != Color.Transparent )
					{
						using ( Pen pen = new Pen(lz.BorderColor) )
						{
							e.Graphics.DrawRectangle( pen, rect );
						}
					}
					else if ( _showZoneBorders == true )
					{
						using ( Pen pen = new Pen(Color.Red) )
						{
							e.Graphics.DrawRectangle( pen, rect );
						}
					}
				}
			}
		}

		protected override void OnLayout( LayoutEventArgs levent )
		{
			// No control is moved once disposal has started.
			if(this.Disposing || this.IsDisposed)
				return;

			// With no provider, or while the panel is hidden, mapped controls are left where they
			// are.
			if ( !Visible || _layout == null )
			{
				base.OnLayout( levent );
				return;
			}

			if ( _layout.Size != ClientSize )
			{
				Recalculate();
				Invalidate();
			}

			var array = this._zoneList.ToList<ZoneData>();

			foreach ( ZoneData data in array )
			{
				Control control = GetControl(data.Zone.Name);

				if ( control != null && !control.IsDisposed )
				{
					if ( data.Visible )
					{
						control.Visible = true;
						// Matches the one-pixel inset that ProcessZones gives child zones, so the
						// control does not cover the border.
						if ( data.Zone.BorderColor != Color.Transparent || _showZoneBorders )
							SetControlBounds( control, data.Rect.X+1, data.Rect.Y+1, data.Rect.Width-2, data.Rect.Height-2 );
						else
							SetControlBounds( control, data.Rect.X, data.Rect.Y, data.Rect.Width, data.Rect.Height );
					}
					else
						control.Visible = false;
				}
			}

			base.OnLayout( levent );
		}

		/// <summary>
		/// Calls SetBounds only when something differs, so an unchanged layout does not resize the
		/// control again.
		/// </summary>
		private void SetControlBounds( Control control, int x, int y, int width, int height )
		{
			Rectangle bounds = control.Bounds;
			if ( bounds.Left != x || bounds.Top != y || bounds.Width != width || bounds.Height != height )
				control.SetBounds( x, y, width, height );
		}

		#endregion Overrides

		#region Public Methods

		/// <summary>
		/// Returns null when no control is mapped to the name.
		/// </summary>
		public Control GetControl( String zoneName )
		{
			return (Control)_zoneMappings[zoneName];
		}

		#endregion Public Methods

		#region Drag/Drop Support

		/// <summary>
		/// Drag state. _sizingZone is set between a mouse-down on a zone edge and the mouse-up.
		/// _sizingOrigin is the mouse X or Y at the press, _sizingPrevious is the zone's Width or
		/// Height at that time, and _sizingAnchor is the grabbed edge.
		/// </summary>
		private LayoutZone _sizingZone;
		private int _sizingOrigin;
		private int _sizingPrevious;
		private AnchorStyles _sizingAnchor;

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Outside a drag, shows VSplit while the pointer is in a Sizable zone's padding just
		/// outside its left or right edge, and HSplit just outside its top or bottom edge. Unlike
		/// OnMouseDown, this test checks only one axis.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			if ( _sizingZone != null )
			{
				ResizeZone( e );
			}
			else
			{
				foreach( ZoneData data in _zoneList )
				{
					if ( data.Zone.Sizable && data.Visible ) 
					{
						if ( ( e.X <= data.Rect.Left && e.X > data.Rect.Left - data.Zone.Padding.Left ) || ( e.X >= data.Rect.Right && e.X < data.Rect.Right + data.Zone.Padding.Right ) )
						{
							Cursor = Cursors.VSplit;
							return;
						}
						else if ( ( e.Y <= data.Rect.Top && e.Y > data.Rect.Top - data.Zone.Padding.Top ) || ( e.Y >= data.Rect.Bottom && e.Y < data.Rect.Bottom + data.Zone.Padding.Bottom ) )
						{
							Cursor = Cursors.HSplit;
							return;
						}
					}
				}

				Cursor = Cursors.Default;
				base.OnMouseMove( e );
			}
		}

		/// <summary>
		/// Starts a drag when the left button is pressed in a Sizable zone's padding beside one
		/// edge and within the zone's span on the other axis. If several zones match, the last one
		/// in _zoneList wins because the loop does not stop.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				foreach( ZoneData data in _zoneList )
				{
					if ( data.Zone.Sizable && data.Visible ) 
					{
						if ( ( e.X <= data.Rect.Left && e.X > data.Rect.Left - data.Zone.Padding.Left ) && ( e.Y >= data.Rect.Top && e.Y <= data.Rect.Bottom ) )
						{
							_sizingZone = data.Zone;
							Capture = true;
							_sizingOrigin = e.X;
							_sizingPrevious = data.Zone.Width;
							_sizingAnchor = AnchorStyles.Left;
						}
						else if ( ( e.X >= data.Rect.Right && e.X < data.Rect.Right + data.Zone.Padding.Right ) && ( e.Y >= data.Rect.Top && e.Y <= data.Rect.Bottom ) )
						{
							_sizingZone = data.Zone;
							Capture = true;
							_sizingOrigin = e.X;
							_sizingPrevious = data.Zone.Width;
							_sizingAnchor = AnchorStyles.Right;
						}
						else if ( ( e.Y <= data.Rect.Top && e.Y > data.Rect.Top - data.Zone.Padding.Top ) && ( e.X >= data.Rect.Left && e.X <= data.Rect.Right ) )
						{
							_sizingZone = data.Zone;
							Capture = true;
							_sizingOrigin = e.Y;
							_sizingPrevious = data.Zone.Height;
							_sizingAnchor = AnchorStyles.Top;
						}
						else if ( ( e.Y >= data.Rect.Bottom && e.Y < data.Rect.Bottom + data.Zone.Padding.Bottom ) && ( e.X >= data.Rect.Left && e.X <= data.Rect.Right ) )
						{
							_sizingZone = data.Zone;
							Capture = true;
							_sizingOrigin = e.Y;
							_sizingPrevious = data.Zone.Height;
							_sizingAnchor = AnchorStyles.Bottom;
						}
					}
				}
			}

			// Presses that did not start a drag go to the base handler.
			if ( !Capture )
				base.OnMouseDown( e );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			// Releasing ends the drag; the zone keeps the size last set by ResizeZone.
			if ( Capture )
			{
				Capture = false;
				_sizingZone = null;
			}
			else
				base.OnMouseUp( e );
		}

		/// <summary>
		/// Sets the dragged zone's size from its size at the press plus the mouse travel. Example
		/// for Right: a press at X 200 on a zone 150 wide, with the mouse now at 230, gives 180.
		/// Left and Top subtract the travel, so dragging those edges outward grows the zone. A new
		/// value is taken only if it is strictly above MinSize and below MaxSize, where a MaxSize
		/// of 0 means no upper bound; otherwise the size stays as it was.
		/// </summary>
		private void ResizeZone( MouseEventArgs e )
		{
			int width = _sizingZone.Width;
			int height = _sizingZone.Height;

			switch ( _sizingAnchor )
			{
				case AnchorStyles.Right:
					int newWidth = _sizingPrevious + (e.X-_sizingOrigin);
					if ( newWidth > _sizingZone.MinSize.Width && ( newWidth < _sizingZone.MaxSize.Width || _sizingZone.MaxSize.Width == 0 ) )
						width = newWidth;
					break;

				case AnchorStyles.Left:
					int newWidth2 = _sizingPrevious - (e.X-_sizingOrigin);
					if ( newWidth2 > _sizingZone.MinSize.Width && ( newWidth2 < _sizingZone.MaxSize.Width || _sizingZone.MaxSize.Width == 0 ) )
						width = newWidth2;
					break;

				case AnchorStyles.Top:
					int newHeight = _sizingPrevious - (e.Y-_sizingOrigin);
					if ( newHeight > _sizingZone.MinSize.Height && ( newHeight < _sizingZone.MaxSize.Height || _sizingZone.MaxSize.Height == 0 ) )
						height = newHeight;
					break;

				case AnchorStyles.Bottom:
					int newHeight2 = _sizingPrevious+ (e.Y-_sizingOrigin);
					if ( newHeight2 > _sizingZone.MinSize.Height && ( newHeight2 < _sizingZone.MaxSize.Height || _sizingZone.MaxSize.Height == 0 ) )
						height = newHeight2;
					break;

				case AnchorStyles.Top|AnchorStyles.Bottom:
					break;
			}

			// Both sizes are written back; the axis not being dragged keeps its current value.
			_sizingZone.Width = width;
			_sizingZone.Height = height;
			Invalidate( true );
		}

		#endregion Drag/Drop Support

		#region Events

		/// <summary>
		/// Any provider property change rebuilds the zones, moves the controls and repaints
		/// synchronously.
		/// </summary>
		private void ZoneChanged(object sender, PropertyChangedEventArgs e)
		{
			Recalculate();
			PerformLayout();
			Refresh();
		}

		#endregion Events

		#region IExtenderProvider members

		[DefaultValue( null )]
		[TypeConverter( "Elvezo.Windows.Forms.Design.LayoutZoneSelector,Elvezo.Windows.Forms.Design" )]
		public String GetZone( Control control )
		{
			foreach( DictionaryEntry entry in _zoneMappings )
			{
				if ( entry.Value == control )
					return (string)entry.Key;
			}

			return null;
		}

		/// <summary>
		/// Designer setter for the Zone property. It drops the control's old name and treats
		/// "(none)" as clearing it. Otherwise it maps the control and moves it at once to the
		/// zone's last computed rectangle, without the border inset that OnLayout applies.
		/// </summary>
		public void SetZone( Control control, String value )
		{
			String previousAssociation = GetZone( control );
			if ( previousAssociation != null )
				_zoneMappings.Remove( previousAssociation );

			if ( value == "(none)" )
				return;

			_zoneMappings[value] = control;

			foreach ( ZoneData data in _zoneList )
			{
				if ( data.Zone.Name == value )
				{
					control.SetBounds( data.Rect.X, data.Rect.Y, data.Rect.Width, data.Rect.Height );
					break;
				}
			}
		}

		#endregion IExtenderProvider members

		#region ILayoutPanel members

		/// <summary>
		/// Requires LayoutProvider to be set, and searches the whole tree, not just the top-level
		/// zones.
		/// </summary>
		public LayoutZone FindZone( String name )
		{
			return FindZone( _layout.Zones, name );
		}

		/// <summary>
		/// Searches depth-first, parent before children, so with duplicate names the first zone in
		/// that order is returned.
		/// </summary>
		protected LayoutZone FindZone( LayoutZoneCollection zones, String name )
		{
			foreach ( LayoutZone lz in zones )
			{
				if ( lz.Name == name )
					return lz;

				LayoutZone retVal = FindZone( lz.Zones, name );
				if ( retVal != null )
					return retVal;
			}

			return null;
		}

		#endregion ILayoutPanel members

		#region Reload

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			// In the designer with a provider assigned, each added child makes the designer loader
			// reload.
			if ( this.Site != null && this.Site.DesignMode && this.LayoutProvider != null )
			{
                System.ComponentModel.Design.Serialization.IDesignerLoaderService loader = (System.ComponentModel.Design.Serialization.IDesignerLoaderService)this.Site.GetService( typeof(System.ComponentModel.Design.Serialization.IDesignerLoaderService) );
				if (loader != null)
					loader.Reload();
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);

			// Forgets the removed control so that OnLayout no longer positions it.
			String previousAssociation = GetZone(e.Control);
			if ( previousAssociation != null )
				_zoneMappings.Remove( previousAssociation );
		}

		#endregion Reload

		/// <summary>
		/// Only direct child controls get a Zone property.
		/// </summary>
		public bool CanExtend(object extendee)
		{
			Control ctrl = extendee as Control;

			if ( ctrl == null )
				return false;

			if ( ctrl == this )
				return false;

			if ( ctrl.Parent != this )
				return false;

			return true;
		}

        protected override void WndProc(ref Message m)
        {
            const int WM_SETFOCUS = 0x0007;

            switch (m.Msg)
            {
                // When the panel itself gets focus with no active child, focus moves forward to
                // the first tab-stop descendant and the message is not passed on.
                case WM_SETFOCUS:
                    if (ActiveControl == null)
                    {
                        SelectNextControl(null, true, true, true, false);
                        return;
                    }
                    break;

                default:
                    break;
            }

            base.WndProc(ref m);
        }
	}
}
