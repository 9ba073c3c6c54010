/*
 * Toolbar notification data: the header, the item index and button, then a text length and pointer
 * pair.
 */
namespace Elvezo.Platform.Windows
{
    public struct ToolbarNotifyData
    {
        public NotifyMessage hdr;
        public int iItem;
        public ToolbarButton tbButton;
        public int cchText;
        public nint pszText;
    }
}
