/*
 * Layered window update modes: color key, per-pixel alpha or opaque.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum UpdateLayeredWindowsFlags
    {
        ULW_COLORKEY = 1,
        ULW_ALPHA = 2,
        ULW_OPAQUE = 4,
    }
}
