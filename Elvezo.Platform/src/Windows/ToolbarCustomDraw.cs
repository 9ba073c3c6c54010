/*
 * Toolbar custom-draw data: the generic custom-draw block first, then the toolbar brushes, pen,
 * colors, text rectangle and two text background modes.
 */
namespace Elvezo.Platform.Windows
{
    public struct ToolbarCustomDraw
    {
        /// <summary>
        /// This field must stay first so that a pointer to the generic custom-draw block can also
        /// be read as this struct.
        /// </summary>
        public NotifyCustomDraw nmcd;
        public nint hbrMonoDither;
        public nint hbrLines;
        public nint hpenLines;
        public int clrText;
        public int clrMark;
        public int clrTextHighlight;
        public int clrBtnFace;
        public int clrBtnHighlight;
        public int clrHighlightHotTrack;
        public WindowsRect rcText;
        public int nStringBkMode;
        public int nHLStringBkMode;
    }
}
