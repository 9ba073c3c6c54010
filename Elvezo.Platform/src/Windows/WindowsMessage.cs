using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Native MSG: a message taken from the thread's queue by PeekMessage or GetMessage.
    /// </summary>
    public struct WindowsMessage
    {
        /// <summary>Window the message is posted to; zero for thread messages.</summary>
        public IntPtr Handle;
        public int Message;
        public IntPtr wParam;
        public IntPtr lParam;
        /// <summary>Time the message was posted, in milliseconds since system start.</summary>
        public int Time;
        /// <summary>Cursor position, in screen coordinates, when the message was posted.</summary>
        public WindowsPoint Point;
    }
}
