namespace Ralnevio.Jacar.Windows
{
    using Elvezo.Collections;

    /// <summary>
    /// Представляет коллекцию панелей, отображаемых в одном мастер окне приложения.
    /// </summary>
    public interface IWindowCollection: INotifyCollection
    {
        /// <summary>
        /// Returns the position at which the window was added.
        /// </summary>
        int Add(IWindow value);

        void Insert(int index, IWindow value);

        void Remove(IWindow value);

        bool Contains(IWindow value);

        int IndexOf(IWindow value);

        /// <summary>
        /// Windows are addressed by position; the setter replaces the window at that index.
        /// </summary>
        IWindow this[int index] { get; set; }
    }
}
