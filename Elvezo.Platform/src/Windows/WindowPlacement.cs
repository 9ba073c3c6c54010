/*
 * Window placement record. Length must hold the struct's byte size before the placement get or set
 * call.
 */
namespace Elvezo.Platform.Windows
{
    public struct WindowPlacement
    {
        public int Length;
        public WindowPlacementFlags Flags;
        public ShowWindowStyle ShowWindowStyle;
        public WindowsPoint MinPosition;
        public WindowsPoint MaxPosition;
        /// <summary>
        /// The restored position, kept while the window is minimized or maximized.
        /// </summary>
        public WindowsRect NormalRect;
    }
}
