/*
 * Wraps an execute delegate and an optional can-execute predicate as a WPF command, sending any
 * exception from either to an exception handler, and carries display data (title, description, hot
 * key, default/cancel flags, brushes) for UI binding. Title and Description are recomputed on
 * every read from their source delegates. Subscribers to CanExecuteChanged are also attached to
 * CommandManager.RequerySuggested. They therefore hear both the global requery signals and this
 * command's own NotifyCanExecuteChanged, which raises the event on the main thread at SystemIdle
 * priority.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Ralnevio.Utils.Common;

namespace Ralnevio.Common.Commands
{
    public class TitledCommand : ObservableObject, ICommand, ITitledCommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        private readonly Action<Exception> _exceptionAction;
        private event EventHandler _canExecuteChanged;

        #region Initialization
        public TitledCommand(Action<object> execute, Func<object, bool> canExecute = null, Action<Exception> exceptionAction = null)
        {
            this._execute = execute;
            this._canExecute = canExecute;
            // The default handler rethrows the caught exception, so without a handler, failures in
            // execute or canExecute reach the caller.
            this._exceptionAction = exceptionAction ?? (e => throw e);
        }

        public TitledCommand(string title, string description, Action<object> execute) : this(execute)
        {
            // The fixed strings are captured in lambdas; assigning TitleSource or
            // DescriptionSource later replaces them with other providers.
            TitleSource = () => title;
            DescriptionSource = () => description;
        }
        #endregion

        #region Properties
        public string Title => this.TitleSource?.Invoke();
        public Func<string> TitleSource { get; set; }
        public string Description => this.DescriptionSource?.Invoke();
        public Func<string> DescriptionSource { get; set; }
        public HotKey HotKey { get => GetVal<HotKey>(); set => SetVal(value); }
        public bool IsDefault { get => GetVal<bool>(); set => SetVal(value); }
        public bool IsCancel { get => GetVal<bool>(); set => SetVal(value); }
        public Brush Background { get { SetInitialVal(Brushes.Transparent); return GetVal<Brush>(); } set => SetVal(value); }
        public Brush Foreground { get { SetInitialVal(Brushes.Black); return GetVal<Brush>(); } set => SetVal(value); }
        #endregion

        #region Methods
        /// <summary>
        /// Each handler is added to both the private event and RequerySuggested, and removal
        /// mirrors this so the handler is dropped from both lists.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { this._canExecuteChanged += value; CommandManager.RequerySuggested += value; } remove { this._canExecuteChanged -= value; CommandManager.RequerySuggested -= value; } }
        public bool CanExecute(object parameter)
        {
            try
            {
                // A null predicate means the command is always executable.
                return this._canExecute == null || this._canExecute(parameter);
            }
            catch (Exception e)
            {
                this._exceptionAction?.Invoke(e);
                // Reached only if the handler returned without throwing; the command is then
                // reported as not executable.
                return false;
            }
        }
        public void Execute(object parameter)
        {
            try
            {
                this._execute?.Invoke(parameter);
            }
            catch (Exception e)
            {
                this._exceptionAction?.Invoke(e);
            }
        }
        public void NotifyCanExecuteChanged()
        {
            // Dispatching is skipped when there are no subscribers; the lambda checks again
            // because handlers may unsubscribe before the queued call runs.
            if (this._canExecuteChanged != null)
            {
                ThreadOperationsUtils.RunInMainThread(() => this._canExecuteChanged?.Invoke(this, EventArgs.Empty), DispatcherPriority.SystemIdle);;
            }
        }
        /// <inheritdoc />
        public void Execute() => Execute(null);
        /// <inheritdoc />
        public bool CanExecute() => CanExecute(null);
        #endregion
    }

    /// <summary>
    /// IsDefault and IsCancel are read-only in this contract, although TitledCommand also exposes
    /// setters for them.
    /// </summary>
    public interface ITitledCommand
    {
        string Description { get; }
        Func<string> DescriptionSource { get; set; }
        HotKey HotKey { get; set; }
        string Title { get; }
        Func<string> TitleSource { get; set; }
        bool IsDefault { get; }
        bool IsCancel { get; }
        Brush Background { get; set; }
        Brush Foreground { get; set; }

        event EventHandler CanExecuteChanged;
        /// <summary>
        ///     Checks whether the command can execute
        /// </summary>
        bool CanExecute(object parameter);
        /// <summary>
        ///     Checks whether the command can execute
        /// </summary>
        bool CanExecute();
        /// <summary>
        ///     Executes the command
        /// </summary>
        void Execute(object parameter);
        /// <summary>
        ///     Executes the command
        /// </summary>
        void Execute();
        void NotifyCanExecuteChanged();
    }
}
