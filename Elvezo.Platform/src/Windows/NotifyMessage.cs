using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Native NMHDR: the header every notification message starts with.
    /// </summary>
    public struct NotifyMessage
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }
}
