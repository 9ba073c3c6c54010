namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Native RECT: edges in pixels, right and bottom exclusive.
    /// </summary>
    public struct WindowsRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
