using System.ComponentModel;

namespace Elvezo.ComponentModel {
    /// <summary>
    /// Item whose property changes are forwarded as ItemChanged by BindingCollection.
    /// </summary>
    public interface IBindingObject {
        #region Events
        event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
