/*
 * Kinds of theme part size, numbered 0, 1 and 2: minimum, true and draw size.
 */
namespace Elvezo.Platform.Windows
{
    public enum ThemeSizeType
    {
        Minimum,
        True,
        Draw,
    }
}
