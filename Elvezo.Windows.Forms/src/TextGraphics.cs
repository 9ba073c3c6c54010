/*
 * Measures and draws single-line text through native GDI calls on a device context. A context
 * taken from a Graphics is borrowed with GetHdc and handed back by Dispose. A raw handle is used
 * as given, and Dispose only forgets it. Both public methods create a native font from the managed
 * Font, select it, do their work, reselect the previous font, and then delete the one they
 * created.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Elvezo.Platform.Windows;
using Elvezo.Platform.Gdi;

namespace Elvezo.Windows.Forms
{
	internal class TextGraphics : IDisposable
	{
		Graphics _graphics;
		IntPtr _hdc;

		public TextGraphics(Graphics graphics)
		{
			_graphics=graphics;
			// Until Dispose releases this handle, the Graphics object should not be used for
			// drawing.
			_hdc=graphics.GetHdc();
		}

		public TextGraphics(IntPtr graphicsHandle)
		{
			_graphics=null;
			_hdc=graphicsHandle;
		}

		public void Dispose()
		{
			if( _graphics!=null ) {
				_graphics.ReleaseHdc(_hdc);
				_graphics=null;
			}
			_hdc=IntPtr.Zero;
		}

		public Size MeasureText(string text, System.Drawing.Font font)
		{
			IntPtr hfont=font.ToHfont();
			IntPtr hOldFont=GdiAPI.SelectObject(_hdc, hfont);
			Size size=MeassureTextInternal(text);
			GdiAPI.SelectObject(_hdc, hOldFont);
			// The font is deleted only after the previous font is selected back, so it is never
			// deleted while the context is still using it.
			GdiAPI.DeleteObject(hfont);
			return size;
		}

		public void DrawText(string text, Point point, Font font,Color foreColor)
		{
			IntPtr hfont=font.ToHfont();
			IntPtr hOldFont=GdiAPI.SelectObject(_hdc, hfont);
			GdiAPI.BackgroundMode oldMode=GdiAPI.SetBkMode(new HandleRef(this, _hdc), GdiAPI.BackgroundMode.Transparent);
			// The native call takes the color as a COLORREF, with blue in the high byte.
			int oldColor=GdiAPI.SetTextColor(new HandleRef(this, _hdc), ColorTranslator.ToWin32(foreColor));
			Size size=MeassureTextInternal(text);
			WindowsRect rect=new WindowsRect();
			rect.Left=point.X;
			rect.Top=point.Y;
			// The text is measured first to size the box: at (10,5), a 40x13 measurement gives a
			// rect from 10,5 to 50,18.
			rect.Right=rect.Left+size.Width;
			rect.Bottom=rect.Top+size.Height;
			DrawTextStyle drawTextStyle=DrawTextStyle.DT_SINGLELINE;		// We don't want '\n' to be processed

			GdiAPI.DrawText(new HandleRef(this, _hdc), text, text.Length, ref rect, drawTextStyle);
			GdiAPI.SetTextColor(new HandleRef(this, _hdc),oldColor);
			GdiAPI.SetBkMode(new HandleRef(this, _hdc),oldMode);

			GdiAPI.SelectObject(_hdc, hOldFont);
			GdiAPI.DeleteObject(hfont);
		}

		private Size MeassureTextInternal(string text)
		{
			if( text==null )
				text=string.Empty;
			WindowsRect rect=new WindowsRect();
			rect.Left=0;
			rect.Right=0;
			rect.Top=0;
			rect.Bottom=0;
			DrawTextStyle drawTextStyle=DrawTextStyle.DT_CALCRECT		// We want size
				|DrawTextStyle.DT_SINGLELINE;					// For performance reasons, and we don't want '\n' to be processed

			// With DT_CALCRECT nothing is drawn; the rect grows to fit the text, and because Left
			// and Top are zero, Right and Bottom equal the width and height.
			GdiAPI.DrawText(new HandleRef(this, _hdc), text, text.Length, ref rect, drawTextStyle);
			return new Size(rect.Right,rect.Bottom);
		}
	}
}
