namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Native POINT in pixels.
    /// </summary>
    public struct WindowsPoint
    {
        public int X;
        public int Y;
    }
}
