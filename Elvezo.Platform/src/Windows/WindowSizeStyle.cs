/*
 * Resize kinds carried in the wParam of a Win32 WM_SIZE window message.
 */
namespace Elvezo.Platform.Windows
{
    public enum WindowSizeStyle
    {
        SIZE_RESTORED = 0,
        SIZE_MINIMIZED = 1,
        SIZE_MAXIMIZED = 2,
        SIZE_MAXSHOW = 3,
        SIZE_MAXHIDE = 4
    }
}
