namespace Ralnevio.Jacar.Windows
{
    /// <summary>
    /// Hosts panels; ShowWindow reports whether the panel was shown.
    /// </summary>
    public interface IPanelFrame
    {
        void Activate();

        /// <summary>
        /// Show dockable <paramref name="panel"/> in window
        /// </summary>
        /// <param name="panel">Панель, которую необходимо отобразить</param>
        bool ShowWindow(IPanel panel);
    }
}
