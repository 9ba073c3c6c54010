using System;
using System.Runtime.InteropServices;
using Elvezo.Platform.Windows;

namespace Elvezo.Platform.Gdi
{
    /// <summary>
    /// GDI text calls on a device context. Windows only.
    /// </summary>
    public static class GdiAPI
    {
        /// <summary>
        /// How text and hatched brushes fill their background.
        /// </summary>
        public enum BackgroundMode
        {
            /// <summary>The background is left untouched.</summary>
            Transparent = 1,
            /// <summary>The background is filled with the current background colour.</summary>
            Opaque = 2,
        }

        /// <summary>
        /// Selects the object into the device context. Returns the object it replaces.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr obj);

        /// <summary>
        /// Returns the previous mode.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern BackgroundMode SetBkMode(HandleRef hdc, BackgroundMode mode);

        /// <summary>
        /// Colour as COLORREF (0x00BBGGRR). Returns the previous colour.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int SetTextColor(HandleRef hdc, int color);

        /// <summary>
        /// Draws the text into the rectangle. With DT_CALCRECT it only measures, widening the
        /// rectangle to the text. Returns the text height.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int DrawText(HandleRef hdc, string text, int length, ref WindowsRect rect, DrawTextStyle format);
    }
}
