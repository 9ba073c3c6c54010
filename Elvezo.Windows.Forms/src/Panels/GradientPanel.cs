using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elvezo.Windows.Forms.Panels
{
	/// <summary>
	/// A bordered panel filled with a vertical gradient from <see cref="FromColor"/> at the top to
	/// <see cref="ToColor"/> at the bottom; used for title and tool strips.
	/// </summary>
	public class GradientPanel : BorderedPanel
	{
		private Color _fromColor = SystemColors.Window;
		private Color _toColor = SystemColors.Control;
		private Brush _lastBrush;

		[Category("Appearance"), DefaultValue(typeof(Color), "Window")]
		public Color FromColor
		{
			get { return _fromColor; }
			set
			{
				if (_fromColor == value)
					return;
				_fromColor = value;
				RefreshBrush();
			}
		}

		[Category("Appearance"), DefaultValue(typeof(Color), "Control")]
		public Color ToColor
		{
			get { return _toColor; }
			set
			{
				if (_toColor == value)
					return;
				_toColor = value;
				RefreshBrush();
			}
		}

		/// <summary>
		/// The gradient spans the whole panel, so the brush is made again whenever the size or a
		/// colour changes; a panel without area gets a plain brush of the start colour.
		/// </summary>
		protected override Brush GetBrush()
		{
			Brush brush;
			if (Width <= 0 || Height <= 0)
				brush = new SolidBrush(_fromColor);
			else
				brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _fromColor, _toColor, LinearGradientMode.Vertical);

			// The base keeps only the newest brush, so the one it held before can go.
			if (_lastBrush != null)
				_lastBrush.Dispose();
			_lastBrush = brush;
			return brush;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RefreshBrush();
		}

		private void RefreshBrush()
		{
			ResetBrush();
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _lastBrush != null)
			{
				_lastBrush.Dispose();
				_lastBrush = null;
			}
			base.Dispose(disposing);
		}
	}
}
