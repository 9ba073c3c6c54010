/*
 * Mirrors the rebar chevron-pushed notification in field order, starting with the common notify
 * header.
 */
namespace Elvezo.Platform.Windows
{
    public struct RebarChevronNotifyMessage
    {
        public NotifyMessage hdr;
        public int uBand;
        public int wID;
        public int lParam;
        public WindowsRect rc;
        public int lParamNM;
    }
}
