using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ralnevio.Common
{
    /// <summary>
    /// Base of view models: property values are kept by property name, and each change raises
    /// PropertyChanged with that name.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The stored value, or the type's default when none was set.
        /// </summary>
        protected T GetVal<T>([CallerMemberName] string propertyName = null)
        {
            return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the stored one.
        /// </summary>
        protected void SetVal<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (_values.TryGetValue(propertyName, out var old) && Equals(old, value)) return;
            _values[propertyName] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value only when none was set yet, without a notification.
        /// </summary>
        protected void SetInitialVal<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (!_values.ContainsKey(propertyName)) _values[propertyName] = value;
        }
    }
}
