namespace Ralnevio.Jacar.Windows
{
    using Elvezo.Collections;

    /// <summary>
    /// Представляет коллекцию панелей, отображаемых в одном мастер окне приложения.
    /// </summary>
    public interface IPanelCollection: INotifyCollection
    {
        /// <summary>
        /// Returns the index at which the panel was added.
        /// </summary>
        int Add(IPanel value);

        void Insert(int index, IPanel value);

        void Remove(IPanel value);
            
        bool Contains(IPanel value);

        int IndexOf(IPanel value);

        /// <summary>
        /// Panels are addressed by position; the setter replaces the panel at that index.
        /// </summary>
        IPanel this[int index] { get; set; }
    }
}
