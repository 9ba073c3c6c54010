/*
 * Holds the current selection. It can be set as a collection or as a single object, and read as a
 * collection plus a primary object, and it raises an event when it changes.
 */
namespace Ralnevio.Jacar.Windows
{
    using System.Collections;

    public interface ISelectionService
    {
        event System.EventHandler SelectionChanged;

        ICollection SelectedObjects { get; }

        void SetSelectedObjects(ICollection objects);

        void SetSelectedObject(object obj);

        object PrimarySelection { get; }
    }
}
