/*
 * Mirrors the rebar child-size notification: the common header, band index and ID, then the child
 * and band rectangles.
 */
namespace Elvezo.Platform.Windows
{
    public struct RebarChildSizeNotifyMessage
    {
        public NotifyMessage hdr;
        public int uBand;
        public int wID;
        public WindowsRect rcChild;
        public WindowsRect rcBand;
    }
}
