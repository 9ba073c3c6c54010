/*
 * A ListChangedEventArgs that also carries the PropertyChangedEventArgs behind the list change;
 * the three-argument constructor uses one index as both the old and the new index.
 */
using System.ComponentModel;

namespace Elvezo.ComponentModel {
    public class ListItemChangedItemArgs : ListChangedEventArgs {
        public readonly PropertyChangedEventArgs PropertyInfo;

        public ListItemChangedItemArgs(ListChangedType changeType, int itemIndex, PropertyChangedEventArgs pArgs) :
            this(changeType, itemIndex, itemIndex, pArgs) {}

        public ListItemChangedItemArgs(ListChangedType changeType, int oldIndex, int newIndex, PropertyChangedEventArgs pArgs)
            : base(changeType, oldIndex, newIndex) {
            PropertyInfo = pArgs;
        }
    }
}
