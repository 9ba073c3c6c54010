using System;
using System.Windows.Input;

namespace Ralnevio.Common
{
    /// <summary>
    /// Similar to SimpleCommand except the SimpleCommand has a generic type passed into the Execute function instead of an object type.
    ///   NET 4.5 version
    /// </summary>
    /// <typeparam name="T">Generic type that is the action parameter</typeparam>
    public class SimpleCommand<T> : ICommand
    {
        #region Fields
        private Action<T> action;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="executeAction">Action to run on execution</param>
        public SimpleCommand(Action<T> executeAction)
        {
            this.action = executeAction;
        }
        #endregion Constructors

        #region ICommand Members
        /// <summary>
        /// Execute the passed action
        /// </summary>
        public void Execute(object parameter)
        {
            // The cast throws InvalidCastException when the parameter is not a T, and
            // NullReferenceException for a null parameter when T is a value type.
            this.action((T)parameter);
        }

        /// <summary>
        /// Checks if the command can execute
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // Always true; no predicate is supported here.
            return true;
        }

        /// <summary>
        /// Add and remove events that never implement for this version
        /// </summary>
        public event EventHandler CanExecuteChanged;
        #endregion ICommand Members
    }
}
