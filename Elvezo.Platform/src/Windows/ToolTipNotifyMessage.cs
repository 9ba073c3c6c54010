/*
 * Tooltip notification codes counting down from -520. The wide display-info code sits at -530, and
 * the need-text names alias the display-info codes.
 */
namespace Elvezo.Platform.Windows
{
    public enum ToolTipNotifyMessage
    {
        TTN_FIRST = -520, // 0xFFFFFDF8
        TTN_GETDISPINFOA = -520, // 0xFFFFFDF8
        TTN_GETDISPINFOW = -530, // 0xFFFFFDEE
        TTN_SHOW = -521, // 0xFFFFFDF7
        TTN_POP = -522, // 0xFFFFFDF6
        TTN_LINKCLICK = -523, // 0xFFFFFDF5
        /// <summary>
        /// These aliases resolve to the ANSI form, -520.
        /// </summary>
        TTN_GETDISPINFO = TTN_GETDISPINFOA, // 0xFFFFFDF8
        TTN_NEEDTEXT = TTN_GETDISPINFOA, // 0xFFFFFDF8
        TTN_NEEDTEXTA = TTN_GETDISPINFOA, // 0xFFFFFDF8
        TTN_NEEDTEXTW = TTN_GETDISPINFOW, // 0xFFFFFDEE
    }
}
