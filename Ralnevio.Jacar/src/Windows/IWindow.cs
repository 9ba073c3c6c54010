/*
 * Window contract that gives its WinForms Control, settable small and large images and its text,
 * with events for changes to text and to image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralnevio.Jacar.Windows
{
    using System;

    public interface IWindow
    {
        Control GetControl();

        Image SmallImage { get; set; }

        Image LargeImage { get; set; }

        string Text { get; }

        event EventHandler TextChanged;

        event EventHandler ImageChanged;
    }
}
