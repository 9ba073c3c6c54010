/*
 * Models one node of a layout tree. It has size limits, colours, padding and flags, and holds a
 * collection of child zones. Most setters raise PropertyChanged with the property's name. Adding
 * or removing children is reported as "Zones", while Expanded uses its own ExpandStateChanged
 * event. Width and Height are clamped to MinSize and MaxSize on every write, and a limit of 0,0
 * means no limit.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
	[TypeConverter("Elvezo.Windows.Forms.Design.LayoutZoneConverter,Elvezo.Windows.Forms.Design")]
	public class LayoutZone : Elvezo.ComponentModel.IBindingObject
	{
		private bool _spring;
		private string _name;
		private Size _size = new Size(100, 100);
		private bool _visible = true;
		private bool _fitParent = true;
		private bool _sizable = true;
		private bool _savable = false;
		private Size _minSize = new Size(0, 0);
		/// <summary>
		/// Size.IsEmpty is true only when both parts are zero, so a limit such as 0,30 is active,
		/// but its zero width caps nothing.
		/// </summary>
		private Size _maxSize = new Size(0, 0);
		private IndentSize _padding;
		private Color _borderColor = Color.Transparent;
		private Color _fillColor = Color.Transparent;
		private LayoutStyle _layoutStyle = LayoutStyle.Horizontal;
		private LayoutZoneCollection _zones = new LayoutZoneCollection();
		private bool _expanded = true;

		public LayoutZone()
		{
			// Subscribed once here, so every constructor, including the sized one, reports child
			// list changes as "Zones".
			_zones.ListChanged += new ListChangedEventHandler(ZonesListChanged);
			_name = "";
		}

		public LayoutZone(string name, int width, int height) :
			this()
		{
			_name = name;
			_size = new Size(width, height);
		}

		/// <summary>
		/// Children are copied recursively. Visible, MinSize, MaxSize and Expanded are not copied
		/// and keep their defaults. Width and Height go through the constructor, so they are not
		/// clamped.
		/// </summary>
		public LayoutZone DeepCopy()
		{
			LayoutZone zone = new LayoutZone(Name, Width, Height);
			zone.BorderColor = BorderColor;
			zone.FillColor = FillColor;
			zone.FitParent = FitParent;
			zone.LayoutStyle = LayoutStyle;
			zone.Padding = Padding;
			zone.Sizable = Sizable;
			zone.Savable = Savable;
			zone.Spring = Spring;
			foreach (LayoutZone item in Zones)
				zone.Zones.Add(item.DeepCopy());
			return zone;
		}

		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		[DefaultValue(typeof(Color), "Transparent")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				_borderColor = value;
				OnPropertyChanged(new PropertyChangedEventArgs("BorderColor"));
			}
		}

		[DefaultValue(typeof(Color), "Transparent")]
		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				_fillColor = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FillColor"));
			}
		}

		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				// The boolean and style setters return early on an equal value, so they raise
				// nothing; Name, the colours and Padding raise even when the value does not
				// change.
				if (_visible == value) return;
				_visible = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
			}
		}

		[DefaultValue(false)]
		public bool Spring
		{
			get { return _spring; }
			set
			{
				if (_spring == value) return;
				_spring = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Spring"));
			}
		}

		[DefaultValue(true)]
		public bool FitParent
		{
			get { return _fitParent; }
			set
			{
				if (_fitParent == value) return;
				_fitParent = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FitParent"));
			}
		}

		[DefaultValue(true)]
		public bool Sizable
		{
			get { return _sizable; }
			set
			{
				if (_sizable == value) return;
				_sizable = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Sizable"));
			}
		}

		[DefaultValue(false)]
		public bool Savable
		{
			get { return _savable; }
			set
			{
				if (_savable == value) return;
				_savable = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Savable"));
			}
		}

		[DefaultValue(LayoutStyle.Horizontal)]
		public LayoutStyle LayoutStyle
		{
			get { return _layoutStyle; }
			set
			{
				if (_layoutStyle == value) return;
				_layoutStyle = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LayoutStyle"));
			}
		}

		[DefaultValue(100)]
		public int Width
		{
			get { return _size.Width; }
			set
			{
				// The equality test compares the requested value, not the clamped one. With
				// MinSize 50,50 and Width 50, setting 40 stores 40, clamps it back to 50, and
				// still raises "Width".
				if (_size.Width == value) return;
				_size.Width = value;
				if (!_minSize.IsEmpty)
					if (_size.Width < _minSize.Width)
						_size.Width = _minSize.Width;
				// The maximum is applied after the minimum, so it wins when the limits conflict.
				// With MinSize 50,50 and MaxSize 40,40, setting 60 gives 40, and setting 30 gives
				// 50 then 40.
				if (!_maxSize.IsEmpty)
					if (_size.Width > _maxSize.Width)
						_size.Width = _maxSize.Width;
				OnPropertyChanged(new PropertyChangedEventArgs("Width"));
			}
		}

		[DefaultValue(100)]
		public int Height
		{
			get { return _size.Height; }
			set
			{
				if (_size.Height == value) return;
				_size.Height = value;
				if (!_minSize.IsEmpty)
					if (_size.Height < _minSize.Height)
						_size.Height = _minSize.Height;
				if (!_maxSize.IsEmpty)
					if (_size.Height > _maxSize.Height)
						_size.Height = _maxSize.Height;
				OnPropertyChanged(new PropertyChangedEventArgs("Height"));
			}
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size Size
		{
			get { return _size; }
			set
			{
				// Each part goes through its clamping setter and raises its own event, Height
				// before Width. No "Size" event is raised.
				Height = value.Height;
				Width = value.Width;
				FixMinSize();
				FixMaxSize();
			}
		}

		[DefaultValue(typeof(Size), "0,0")]
		public Size MinSize
		{
			get { return _minSize; }
			set
			{
				if (_minSize != value)
				{
					_minSize = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MinSize"));
					// Listeners see "MinSize" first; the clamp that follows may then raise "Width"
					// or "Height" as well.
					FixMinSize();
				}
			}
		}

		private void FixMinSize()
		{
			if (!_minSize.IsEmpty)
			{
				// Writing through the Width and Height properties reuses their clamping and raises
				// their change events.
				if (Width < _minSize.Width) Width = _minSize.Width;
				if (Height < _minSize.Height) Height = _minSize.Height;
			}
		}

		[DefaultValue(typeof(Size), "0,0")]
		public Size MaxSize
		{
			get { return _maxSize; }
			set
			{
				if (_maxSize != value)
				{
					_maxSize = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MaxSize"));
					// Same order as MinSize: "MaxSize" is raised, then any resulting "Width" or
					// "Height".
					FixMaxSize();
				}
			}
		}

		private void FixMaxSize()
		{
			if (!_maxSize.IsEmpty)
			{
				if (Width > _maxSize.Width) Width = _maxSize.Width;
				if (Height > _maxSize.Height) Height = _maxSize.Height;
			}
		}

		[DefaultValue(typeof(IndentSize), "0,0,0,0")]
		public IndentSize Padding
		{
			get { return _padding; }
			set
			{
				_padding = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Padding"));
			}
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			DefaultValue(true)
		]
		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				if (_expanded == value) return;
				_expanded = value;
				// Expanded is hidden from the designer and is not serialized, and it does not
				// raise PropertyChanged.
				OnExpandStateChanged();
			}
		}

		public event EventHandler ExpandStateChanged;

		protected void OnExpandStateChanged()
		{
			if (ExpandStateChanged != null)
				ExpandStateChanged(this, EventArgs.Empty);
		}

		[
			Editor("Elvezo.Windows.Forms.Design.LayoutZoneCollectionEditor,Elvezo.Windows.Forms.Design", typeof(System.Drawing.Design.UITypeEditor)),
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public LayoutZoneCollection Zones
		{
			get { return _zones; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		private void ZonesListChanged(object sender, ListChangedEventArgs e)
		{
			// Child list changes are reported as one "Zones" change on this zone, with no detail
			// about which item changed.
			OnPropertyChanged(new PropertyChangedEventArgs("Zones"));
		}
	}
}
