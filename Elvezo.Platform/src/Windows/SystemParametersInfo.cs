using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Actions of SystemParametersInfo.
    /// </summary>
    [Serializable]
    public enum SystemParametersInfo
    {
        /// <summary>SPI_GETKEYBOARDSPEED: repeat speed, 0 (about 2.5 per second) to 31 (about 30 per second), into an int.</summary>
        KeyboardSpeed = 0x000A,
        /// <summary>SPI_GETKEYBOARDDELAY: repeat delay, 0 (about 250 ms) to 3 (about 1 s), into an int.</summary>
        KeyboardDelay = 0x0016,
        /// <summary>SPI_GETDEFAULTINPUTLANG: the default keyboard layout handle, into an IntPtr.</summary>
        KeyboardLayout = 0x0059,
    }
}
