using System;
using System.Windows.Input;

namespace Ralnevio.Common
{
    /// <summary>
    /// Basic command that takes an anonymous method to call
    ///   NET 4.5 version
    /// </summary>
    public class SimpleFunction<T> : ICommand
    {
        private readonly Func<object, T> _function;

        /// <summary>
        /// Creates a new command that executes a function and returns the value
        /// </summary>
        /// <param name="executeAction">Function to run on execution</param>
        public SimpleFunction(Func<object, T> executeAction)
        {
            _function = executeAction;
        }

        /// <summary>
        /// Execute the passed function and return its value
        /// </summary>
        public T Execute(object parameter)
        {
            return _function(parameter);
        }

        /// <summary>
        /// Checks if the command can execute
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // Always true; this type has no predicate.
            return true;
        }

        /// <summary>
        /// Explicit ICommand path used by WPF bindings; the function result is discarded there.
        /// </summary>
        void ICommand.Execute(object parameter)
        {
            _function(parameter);
        }

        #region ICOmmand Members
        /// <summary>
        /// Never raised, so bound controls never re-query CanExecute; it is always true anyway.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        #endregion
    }
}
