/*
 * Holds the mutable layout and paint settings handed to item methods such as MeasureItem and
 * DrawItem. The copy constructor lets a caller change a copy, for example its Rectangle, without
 * altering the original. Reference fields such as Graphics and Font are shared between copies, not
 * cloned.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
	public class LayoutArgs
	{
		public LayoutArgs(Control control)
		{
			Control = control;
		}

		public LayoutArgs(LayoutArgs other)
		{
			Control = other.Control;
			Graphics = other.Graphics;
			Rectangle = other.Rectangle;
			LayoutStyle = other.LayoutStyle;
			VisualStyle = other.VisualStyle;
			ItemState = other.ItemState;
			DisplayStyle = other.DisplayStyle;
			Font = other.Font;
			ForeColor = other.ForeColor;
			BackColor = other.BackColor;
			ParentDisabled = other.ParentDisabled;
			BorderColor = other.BorderColor;
			Alignment = other.Alignment;
			BorderSchema = other.BorderSchema;
			FillSchema = other.FillSchema;
			IsFirst = other.IsFirst;
			IsLast = other.IsLast;
		}

		/// <summary>
		/// Because this field is readonly, it can be set only by the two constructors.
		/// </summary>
		public readonly Control Control;
		public StringAlignment Alignment;
		public Graphics Graphics;
		public Rectangle Rectangle;
		public LayoutStyle LayoutStyle;
		public VisualStyle VisualStyle;
		public ItemState ItemState;
		public DisplayStyle DisplayStyle;
		public Font Font;
		public Color ForeColor;
		public Color BackColor;
		public bool ParentDisabled;
		public Color BorderColor;
		public BorderSchema BorderSchema;
		public FillSchema FillSchema;
		public bool IsFirst, IsLast;
	}
}
