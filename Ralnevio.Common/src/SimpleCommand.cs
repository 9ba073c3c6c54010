using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ralnevio.Common
{
    /// <summary>
    /// Basic command that takes an anonymous method to call
    ///   NET 4.5 version
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Action<object> _action;
        private readonly Func<object, bool> _canExecuteFunc;

        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="executeAction">Action to run on execution</param>
        /// <param name="canExecuteFunc">Function to check whether or not the command can execute</param>
        public SimpleCommand(Action<object> executeAction, Func<object, bool> canExecuteFunc = null)
        {
            _action = executeAction;
            _canExecuteFunc = canExecuteFunc;
        }

        /// <summary>
        /// Execute the passed action
        /// </summary>
        public void Execute(object parameter)
        {
            _action(parameter);
        }

        /// <summary>
        /// Checks if the command can execute
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always executable.
            if (_canExecuteFunc != null)
                return _canExecuteFunc(parameter);

            return true;
        }

        /// <summary>
        /// Add and remove events
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Subscribers attach to the global CommandManager requery, so they fire whenever WPF
            // suggests a requery, not only when this command changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public static void NotifyCanExecuteChangedForAll()
        {
            // InvalidateRequerySuggested is called directly on the UI thread and posted to the
            // dispatcher otherwise; with no Application.Current nothing happens.
            if (Application.Current?.Dispatcher.CheckAccess() ?? false)
                CommandManager.InvalidateRequerySuggested();
            else
                Application.Current?.Dispatcher.InvokeAsync(CommandManager.InvalidateRequerySuggested, DispatcherPriority.Normal);
        }
    }
}
