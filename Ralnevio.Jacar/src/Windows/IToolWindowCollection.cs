/*
 * A typed list of tool windows built on INotifyCollection. It offers add, insert at an index,
 * remove, a membership test, index lookup and a read-write indexer.
 */
namespace Ralnevio.Jacar.Windows
{
    using Elvezo.Collections;

    /// <summary>
    /// Коллекция панелей инструментов
    /// </summary>
    public interface IToolWindowCollection: INotifyCollection
    {
        int Add(IToolWindow value);

        void Insert(int index, IToolWindow value);

        void Remove(IToolWindow value);

        bool Contains(IToolWindow value);

        int IndexOf(IToolWindow value);

        IToolWindow this[int index] { get; set; }
    }
}
