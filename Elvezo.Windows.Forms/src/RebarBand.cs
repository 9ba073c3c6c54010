/*
 * Models one band of a rebar-style control as a designer-editable component, and keeps a typed
 * list of such bands. Each setter ignores a value equal to the current one. Otherwise it stores
 * the value and raises the matching event, and every specific change handler then calls
 * OnBandChanged. As a result, BandChanged listeners hear of any change to Control, Size, Text,
 * Break or Visible. Each band takes a numeric id from a shared static counter when it is
 * constructed.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;


namespace Elvezo.Windows.Forms
{
	[DesignTimeVisible (false), TypeConverter("Elvezo.Windows.Forms.Design.RebarBandConverter,Elvezo.Windows.Forms.Design"),Designer("Elvezo.Windows.Forms.Design.RebarBandDesigner,Elvezo.Windows.Forms.Design")]
	public class RebarBand : System.ComponentModel.Component
	{
		/// <summary>
		/// Shared counter for NativeID: the first band built gets 60160, the next 60161, and so on,
		/// and the counter is never decremented.
		/// </summary>
		static int _idMax = 60160;

		Control _control;
		string _name;
		bool _break;
		int _id;
		bool _visible = true;
		Size _size = new Size (100, 20);
		string _text = "";

		public RebarBand () : base()
		{
			_id = _idMax++;
		}

		[Browsable (false)]
		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		[Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public Control Control {
			get { return _control; }
			set {
				if (_control == value)
					return;
				_control = value;
				// Unlike the other properties, a new control raises only BandChanged and has no
				// dedicated event.
				OnBandChanged (EventArgs.Empty);
			}
		}

		[DefaultValue (true)]
		public bool Visible {
			get { return _visible; }
			set {
				if (_visible == value)
					return;
				_visible = value;
				OnVisibleChanged (EventArgs.Empty);
			}
		}

		[Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public int Width {
			get { return this.Size.Width; }
			// Goes through Size so the events fire: with Size 100x20, setting Width to 150 gives
			// 150x20 and raises SizeChanged, then BandChanged.
			set { this.Size = new Size (value, Height); }
		}

		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public int Height {
			get { return this.Size.Height; }
			set { this.Size = new Size (Width, value); }
		}

		[DefaultValue (typeof (System.Drawing.Size), "100,20")]
		public Size Size {
			get { return _size; }
			set {
				if (_size == value)
					return;
				_size = value;
				OnSizeChanged (EventArgs.Empty);
			}
		}

		public event EventHandler SizeChanged;

		protected virtual void OnSizeChanged (EventArgs e)
		{
			if (SizeChanged != null)
				SizeChanged (this, e);
			OnBandChanged (e);
		}

		[DefaultValue ("")]
		public string Text {
			get { return _text; }
			set {
				if (_text == value)
					return;
				// Null is stored as an empty string, so Text never returns null and ToString can
				// read its Length.
				if (value == null)
					value = "";
				_text = value;
				OnTextChanged (EventArgs.Empty);
			}
		}

		public event EventHandler TextChanged;

		protected virtual void OnTextChanged (EventArgs e)
		{
			if (TextChanged != null)
				TextChanged (this, e);
			OnBandChanged (e);
		}

		[DefaultValue (false)]
		public bool Break {
			get { return _break; }
			set {
				if (_break == value)
					return;
				_break = value;
				OnBreakChanged (EventArgs.Empty);
			}
		}

		public event EventHandler BreakChanged;

		protected virtual void OnBreakChanged (EventArgs e)
		{
			if (BreakChanged != null)
				BreakChanged (this, e);
			OnBandChanged (e);
		}

		public event EventHandler VisibleChanged;

		protected virtual void OnVisibleChanged (EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged (this, e);
			OnBandChanged (e);
		}

		public event EventHandler BandChanged;

		protected virtual void OnBandChanged (EventArgs e)
		{
			if (BandChanged != null)
				BandChanged (this, e);
		}

		public override string ToString ()
		{
			// An empty Text yields "Band: <untitled>".
			return "Band: " + (Text.Length > 0 ? Text : "<untitled>");
		}

		internal void NotifySize (Size size)
		{
			// Replaces the stored size directly, skipping the equality check and raising neither
			// SizeChanged nor BandChanged.
			_size = size;
		}

		[Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public int NativeID {
			get { return _id; }
		}
	}

	[Serializable]
	public class RebarBandCollection : Elvezo.Collections.NotifyCollection
	{
		public void Insert (int index, RebarBand value)
		{
			List.Insert (index, value);
		}

		public int Add (RebarBand value)
		{
			return List.Add (value);
		}

		public void AddRange (RebarBand [] values)
		{
			// Adds bands one at a time through Add, in array order; a null array throws once
			// enumeration starts.
			foreach (RebarBand band in values)
				Add (band);
		}

		public void Remove (RebarBand value)
		{
			List.Remove (value);
		}

		public RebarBand this [int index] {
			get { return (RebarBand)List [index]; }
			set { List [index] = value; }
		}

		public int IndexOf (RebarBand value)
		{
			return List.IndexOf (value);
		}

		public bool Contains (RebarBand value)
		{
			return List.Contains (value);
		}
	}
}
