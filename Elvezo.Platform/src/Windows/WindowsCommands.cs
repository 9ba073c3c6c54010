/*
 * Window message numbers, so code can compare Message.Msg with a named value after a cast between
 * int and this enum.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Window message numbers (Message.Msg).
    /// </summary>
    [Serializable]
    public enum WindowsCommands
    {
        WM_ACTIVATE = 0x0006,
        WM_ACTIVATEAPP = 0x001C,
        WM_MOUSEACTIVATE = 0x0021,
        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101,
        WM_MOUSEWHEEL = 0x020A,
    }
}
