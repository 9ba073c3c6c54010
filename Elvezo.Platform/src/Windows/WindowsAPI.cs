using System;
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// user32 and kernel32 calls. Windows only: on other systems every call throws
    /// EntryPointNotFoundException or DllNotFoundException.
    /// </summary>
    public static class WindowsAPI
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindowNative(HandleRef hWnd, int command);

        /// <summary>
        /// Sets the show state of the window. Returns true if the window was visible before.
        /// </summary>
        public static bool ShowWindow(HandleRef hWnd, ShowWindowStyle command)
        {
            // ShowWindowStyle is a 16-bit enum, and the native argument is a 32-bit int.
            return ShowWindowNative(hWnd, (int)command);
        }

        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(SystemParametersInfo action, int param, ref int value, int winIni);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(SystemParametersInfo action, int param, ref IntPtr value, int winIni);

        /// <summary>
        /// State of a virtual key for this thread: the high bit (0x8000) is set while the key is
        /// down, the low bit while a toggle key is on.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern ushort GetKeyState(int virtualKey);

        /// <summary>
        /// Keyboard layout of the given thread; 0 is the calling thread.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetKeyboardLayout(int threadId);

        [DllImport("user32.dll")]
        public static extern IntPtr ActivateKeyboardLayout(IntPtr layout, int flags);

        /// <summary>
        /// Puts the inputs into the input stream. Returns how many were inserted.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SendInput(int count, KeyboardInput[] inputs, int size);

        /// <summary>
        /// Blocks until a new message is in the thread's queue.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WaitMessage();

        /// <summary>
        /// Checks the queue without waiting. Flags 0 (PeekMessageFlags.NoRemove) leave the message in
        /// the queue.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PeekMessage(ref WindowsMessage msg, HandleRef hWnd, int filterMin, int filterMax, int flags);

        [DllImport("user32.dll", EntryPoint = "GetMessage", CharSet = CharSet.Auto)]
        private static extern int GetMessageNative(ref WindowsMessage msg, IntPtr hWnd, int filterMin, int filterMax);

        /// <summary>
        /// Waits for a message and removes it from the queue. hWnd 0 takes messages of any window of
        /// the thread. Returns false on WM_QUIT and on error.
        /// </summary>
        public static bool GetMessage(ref WindowsMessage msg, int hWnd, int filterMin, int filterMax)
        {
            // The native call returns -1 on error, which must not count as a message.
            return GetMessageNative(ref msg, new IntPtr(hWnd), filterMin, filterMax) > 0;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool TranslateMessage(ref WindowsMessage msg);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr DispatchMessage(ref WindowsMessage msg);

        /// <summary>
        /// Fills the placement; its Length must be set to the structure size first.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(HandleRef hWnd, ref WindowPlacement placement);
    }
}
