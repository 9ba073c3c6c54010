/*
 * A borderless form that appears without taking focus and hides itself when another window of the
 * same thread is activated or gets key or wheel input. ShowNoActivate moves and shows the window
 * through Win32 calls, then installs a thread-level CallWindowProc hook whose callback, MouseHook,
 * watches every message sent to windows of this thread. The hook is removed when the window is
 * hidden through SetVisibleCore or disposed. _mouseHookHandle and _mouseProcHandle are shared by
 * StartHook and EndHook: a non-zero hook handle means the hook and its GCHandle are both live.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elvezo.Platform.Windows;

namespace Elvezo.Windows.Forms
{
    public class FloatingWindow : Form
    {
        /// <summary>
        /// Keeps the hook delegate reachable while native code holds a pointer to it; allocated in
        /// StartHook and freed only in EndHook.
        /// </summary>
        private GCHandle _mouseProcHandle;
        /// <summary>
        /// Non-zero only while a hook is installed; Dispose, SetVisibleCore and StartHook test it
        /// before calling EndHook.
        /// </summary>
        private IntPtr _mouseHookHandle;

        public FloatingWindow()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // EndHook frees the GCHandle, which is only allocated while a hook exists, so it
                // runs only when one is installed.
                if (_mouseHookHandle != IntPtr.Zero)
                    EndHook();
            }
            base.Dispose(disposing);
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(100, 100);
            }
        }

        // WS_EX_NOACTIVATE and WS_EX_TOPMOST, and remove parent handle
        // We ignore window messages that try to activate the window when it's visible.
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;

                // We don't want this behaviour in the VisualStudio designer.
                if (Designer.IsDesignMode(this))
                    return p;

                // The window does not activate when clicked and stays above non-topmost windows.
                p.ExStyle |= (int)WindowExStyles.WS_EX_NOACTIVATE | (int)WindowExStyles.WS_EX_TOPMOST;
                // A zero parent makes the window top-level, so it is not clipped to any parent's
                // client area.
                p.Parent = IntPtr.Zero;

                return p;
            }
        }

        protected override void WndProc(ref Message message)
        {
            // Clicking the window re-runs ShowNoActivate, which reinstalls the hook, and returns
            // NoActivate so focus stays where it was.
            if (message.Msg == (int)WindowsCommands.WM_MOUSEACTIVATE)
            {
                ShowNoActivate();

                message.Result = (IntPtr)MouseActivateFlags.NoActivate;
            }
            else
            {
                base.WndProc(ref message);
            }
        }

        public void ShowNoActivate()
        {
            ShowNoActivate(Location, false);
        }

        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FloatingWindow";
            this.ShowInTaskbar = true;
        }

        public void ShowNoActivate(Point location, bool topMost)
        {
            // A zero insert-after handle is HWND_TOP; without SWP_NOZORDER the window is always
            // raised in the Z order.
            IntPtr topMostHandle = topMost ? WindowPosition.HandleTopmost : IntPtr.Zero;

            WindowsAPI.SetWindowPos(new HandleRef(this, this.Handle), new HandleRef(null, topMostHandle),
                 location.X, location.Y,
                 0, 0, SetWindowPosFlags.NOACTIVATE | SetWindowPosFlags.NOSIZE);

            // Show the window - do not activate.
            WindowsAPI.ShowWindow(new HandleRef(this, this.Handle), ShowWindowStyle.ShowNoActivate);

            // Each show installs the hook again; StartHook removes any earlier one first, so
            // repeated shows keep just one hook.
            StartHook();
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);

            // Runs after every hide, including Hide calls from MouseHook, so a hidden window never
            // leaves its hook installed.
            if (value == false && _mouseHookHandle != IntPtr.Zero)
                EndHook();
        }

        private void StartHook()
        {
            if (_mouseHookHandle != IntPtr.Zero)
                EndHook();

            WindowsHook.HookProcedure mouseDel = new WindowsHook.HookProcedure(MouseHook);

            // Allocate a GCHandle so that the GC does not move the HookProcedure object around.
            _mouseProcHandle = GCHandle.Alloc(mouseDel);

            // A zero module handle with the current thread id limits the hook to messages sent to
            // windows of this UI thread.
            _mouseHookHandle = WindowsHook.SetWindowsHookEx(HookType.CallWindowProc, mouseDel, IntPtr.Zero, WindowsAPI.GetCurrentThreadId());
        }

        private void EndHook()
        {
            // Unhooks before freeing the delegate handle, so native code stops calling the
            // delegate before it can be collected; zeroing the field marks the hook as gone.
            WindowsHook.UnhookWindowsHookEx(_mouseHookHandle);
            _mouseProcHandle.Free();
            _mouseHookHandle = IntPtr.Zero;
        }

        // Recieves all application window messages. If any window other than this one is
        // activated, receives keys or the mouse wheel, or another application is activated, we hide this window.
        private IntPtr MouseHook(int code, IntPtr wparam, IntPtr lparam)
        {
            // For a CallWindowProc hook, lparam points to a structure holding the target window
            // handle, the message and its parameters.
            CallWindowProcHookStruct messageData = (CallWindowProcHookStruct)Marshal.PtrToStructure(lparam, typeof(CallWindowProcHookStruct));

            // Activation messages
            if (messageData.Message == (int)WindowsCommands.WM_ACTIVATEAPP ||
                messageData.Message == (int)WindowsCommands.WM_ACTIVATE ||
                messageData.Message == (int)WindowsCommands.WM_MOUSEACTIVATE)
            {
                // Hide only when another window is being activated.
                if (messageData.wParam != 0 && messageData.Handle != this.Handle)
                    this.Hide();
            }
            // Keyboard and mouse wheel messages
            else if (messageData.Message == (int)WindowsCommands.WM_KEYDOWN ||
                     messageData.Message == (int)WindowsCommands.WM_KEYUP ||
                     messageData.Message == (int)WindowsCommands.WM_MOUSEWHEEL)
            {
                // Key and wheel messages are only seen when sent to another window of this thread,
                // since the hook is thread-local.
                if (messageData.Handle != this.Handle)
                    this.Hide();
            }

            // Every message is forwarded to the next hook, whether or not the window was hidden.
            return WindowsHook.CallNextHookEx(_mouseHookHandle, code, wparam, lparam);
        }
    }
}
