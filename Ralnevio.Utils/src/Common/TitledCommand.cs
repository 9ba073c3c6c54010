/*
 * Implements a WPF command that also carries display data. Execute and can-execute delegates do
 * the work. Title and description come from delegates evaluated on every read, and the hotkey,
 * default/cancel flags, visibility and brushes are stored through the base class's GetVal/SetVal.
 * Exceptions from either delegate go to an exception handler, which by default rethrows.
 * Can-execute listeners are wired both to CommandManager.RequerySuggested and to a private event
 * that NotifyCanExecuteChanged raises through the dispatcher.
 */
using Ralnevio.Common;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Keyboard = System.Windows.Input.Keyboard;

namespace Ralnevio.Utils.Common
{
    public class TitledCommand : ObservableObject, ICommand, ITitledCommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;
        readonly Action<Exception> _exceptionAction;

        event EventHandler _canExecuteChanged;

        public TitledCommand(Action<object> execute, Func<object, bool> canExecute = null, Action<Exception> exceptionAction = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            // Because the default handler rethrows, CanExecute and Execute only swallow errors
            // when the caller supplies a handler that doesn't throw.
            _exceptionAction = exceptionAction ?? (e => { throw e; });
        }

        /// <summary>
        /// Title and description are fixed strings captured in closures; this path has no
        /// predicate, so it is always executable, and it uses the rethrowing handler.
        /// </summary>
        public TitledCommand(string title, string description, Action<object> execute) : this(execute, null, null)
        {
            TitleSource = () => title;
            DescriptionSource = () => description;
        }

        /// <summary>
        /// Null when no TitleSource is set; otherwise it is recomputed on every read and nothing is
        /// cached.
        /// </summary>
        public string Title => TitleSource?.Invoke();
        public Func<string> TitleSource { get; set; }

        public string Description => DescriptionSource?.Invoke();
        public Func<string> DescriptionSource { get; set; }

        public HotKey HotKey
        {
            get => GetVal<HotKey>();
            set => SetVal(value);
        }
        
        public bool IsDefault
        {
            get => GetVal<bool>();
            set => SetVal(value);
        }

        public bool IsCancel
        {
            get => GetVal<bool>();
            set => SetVal(value);
        }
        
        public bool IsVisible
        {
            get
            {
                SetInitialVal(true);
                return GetVal<bool>();
            }
            set => SetVal(value);
        }

        public Brush Background
        {
            get
            {
                // Opaque light grey (alpha 0xff, each channel 0xdd); a new brush object is
                // constructed on every read before it is passed to SetInitialVal.
                SetInitialVal(new SolidColorBrush(Color.FromArgb(0xff, 0xdd, 0xdd, 0xdd)));
                return GetVal<Brush>();
            }
            set => SetVal(value);
        }
        public Brush Foreground 
        {
            get
            {
                SetInitialVal(Brushes.Black);
                return GetVal<Brush>();
            }
            set => SetVal(value);
        }

        /// <summary>
        /// Each handler joins both the private event and RequerySuggested, so it fires on WPF's
        /// global requery as well as on NotifyCanExecuteChanged; removal undoes both.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            try
            {
                // No predicate means always executable; a predicate that throws yields false once
                // the exception handler returns.
                return _canExecute == null || _canExecute(parameter);
            }
            catch (Exception e)
            {
                _exceptionAction?.Invoke(e);
                return false;
            }
        }

        public void Execute(object parameter)
        {
            try
            {
                _execute?.Invoke(parameter);
            }
            catch (Exception e)
            {
                _exceptionAction?.Invoke(e);
            }
        }

        public void NotifyCanExecuteChanged()
        {
            // Scheduling is skipped when nobody listens; the lambda re-checks for null because
            // handlers may be removed before the dispatcher runs it. Without a WPF Application it
            // fires synchronously on the calling thread.
            if (_canExecuteChanged != null)
            {
                ThreadOperationsUtils.RunInMainThread(
                    () => _canExecuteChanged?.Invoke(this, EventArgs.Empty), DispatcherPriority.SystemIdle);
            }
        }

        public void Execute() => Execute(null);

        public bool CanExecute() =>CanExecute(null);
    }

    /// <summary>
    /// A key plus required modifiers, used both to test live keyboard state and to render a
    /// shortcut label.
    /// </summary>
    public sealed class HotKey
    {
        public HotKey(ModifierKeys modifiers, Key key)
        {
            Key = key;
            Modifiers = modifiers;
        }

        public HotKey(Key key) : this(ModifierKeys.None, key) { }

        public Key Key { get; set; }
        public ModifierKeys Modifiers { get; set; }

        public bool IsPressed
        {
            get
            {
                // Each required modifier must be held and the key must be down; extra held
                // modifiers are not rejected, so a Ctrl+S hotkey also reports pressed while
                // Ctrl+Shift+S is held.
                bool result = true;
                if (Modifiers != ModifierKeys.None)
                {
                    if (Modifiers.HasFlag(ModifierKeys.Alt) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                    {
                        result = false;
                    }

                    if (Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        result = false;
                    }

                    if (Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        result = false;
                    }

                    if (Modifiers.HasFlag(ModifierKeys.Windows) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Windows))
                    {
                        result = false;
                    }
                }

                if (!Keyboard.IsKeyDown(Key))
                {
                    result = false;
                }
                return result;
            }
        }

        public override string ToString()
        {
            // Modifiers are written in the fixed order Alt, Ctrl, Shift, Win, then the Key enum
            // name: Control|Shift with Key.S gives "Ctrl+Shift+S".
            var result = new System.Text.StringBuilder();
            if (Modifiers != ModifierKeys.None)
            {
                if (Modifiers.HasFlag(ModifierKeys.Alt)) result.Append("Alt+");
                if (Modifiers.HasFlag(ModifierKeys.Control)) result.Append("Ctrl+");
                if (Modifiers.HasFlag(ModifierKeys.Shift)) result.Append("Shift+");
                if (Modifiers.HasFlag(ModifierKeys.Windows)) result.Append("Win+");
            }
            result.Append(Key);
            return result.ToString();
        }
    }

    /// <summary>
    /// Command contract for views that need a title, hotkey and styling alongside execution; the
    /// three flags are read-only here even though TitledCommand has setters for them.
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
        bool IsVisible { get; }
        Brush Background { get; set; }
        Brush Foreground { get; set; }

        event EventHandler CanExecuteChanged;
        bool CanExecute();
        bool CanExecute(object parameter);
        void Execute();
        void Execute(object parameter);
        void NotifyCanExecuteChanged();
    }
}
