/*
 * A single-line text box for editing a TimeValue in the current culture's format. Typed text is
 * parsed into _auxTime by ParseUserInput; SetTime copies _auxTime into _mainTime when they differ,
 * raises ValueChanged, and can rewrite the text through DisplayTime. A text change commits valid
 * text without redrawing it, Enter and leaving the control commit and redisplay it, and Up or Down
 * first commit the text and then step the value by TimeChangeStep. Invalid text sets ParseError
 * only when DispalyError is true; otherwise the last good value stays and is written back on Enter
 * or leave. Inherited text box properties that don't suit a time field are hidden from the
 * designer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Ralnevio.Common;
using Ralnevio.Common.Exceptions;

namespace Elvezo.Windows.Forms
{
    public class TimePickerBox : TextBoxEx, IPropertyValueEditor
    {
        #region Properties
        /// <summary>
        /// First character of the culture's time and decimal separators; OnKeyPress lets only these
        /// through besides digits and a few control codes.
        /// </summary>
        private readonly char _timeDelimiter;
        private readonly char _digitDelimiter;
        /// <summary>
        /// This value is used by HandleArrow logic. 
        /// The main value is set as being used by user. But we need more precise value for the underlying work 
        /// because small increments of time from user input can be lost
        /// For example, when we add seconds (for example, 1 seconds) or hours to our value, then no action is done 
        /// since the time is displayed the same as before (for example in minutes).
        /// These invisible increments and decrements are saved into _auxTime
        /// </summary>
        private TimeValue _mainTime;
        /// <summary>
        /// Candidate value: holds the result of the last successful parse or arrow step until
        /// SetTime commits it to _mainTime.
        /// </summary>
        private TimeValue _auxTime;
        /// <summary>
        /// Raised only from SetTime, and only when the committed value actually changes.
        /// </summary>
        public event EventHandler ValueChanged;

        [DefaultValue(false)]
        public bool DispalyError
        {
            get { return _markError; }
            set
            {
                if (_markError == value) return;

                _markError = value;
            }
        }
        /// <summary>
        /// When true, failed parses set ParseError; when false, invalid text is neither flagged nor
        /// committed.
        /// </summary>
        private bool _markError = false;
        /// <summary>
        /// Minutes added or removed per arrow key press; the TimeChangeStep setter keeps it above
        /// zero.
        /// </summary>
        private long _timeStep = 1;
        private bool _handleArrows = true;
        #endregion

        public TimePickerBox()
        {
            // inherits formatting information from the computer's regional settings.
            _timeDelimiter = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToCharArray()[0];
            _digitDelimiter = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            base.ParseError = false;
            base.Multiline = false;
            _mainTime = TimeValue.Zero;
            _auxTime = TimeValue.Zero;
            UseAutoScrollbar = false;

            // Writing the zero value into Text also triggers OnTextChanged, which parses it back
            // successfully.
            DisplayTime();
        }

        #region Overrides

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // освобождаем в любом случае
            e.Handled = true;

            // Handled was set to true just above, so any character not listed here or below is
            // discarded; digits, both separators and four control codes get through.
            if (Char.IsDigit(e.KeyChar) || e.KeyChar == _timeDelimiter || e.KeyChar == _digitDelimiter
                || e.KeyChar == 3 || e.KeyChar == 22 || e.KeyChar == 24 || e.KeyChar == 26)
            {
                e.Handled = false;
            }

            // Code 8 is let through by its own check.
            if (e.KeyChar == 8) e.Handled = false;

            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter does nothing on a read-only or disabled box.
                    if (ReadOnly || Enabled == false) break;
                    // A failed parse without error marking still reaches SetTime, which rewrites
                    // Text with the last committed value.
                    if (!ParseUserInput() && _markError) ParseError = true;
                    else SetTime();
                    e.Handled = true;
                    break;

                case Keys.Up:
                    // Arrows ignore ReadOnly; if the text does not parse, the key is swallowed and
                    // the value does not change.
                    if (_handleArrows)
                        if (ParseUserInput())
                        {
                            SetTime(); // time will be displayed below
                            HandleUpKey();
                        }
                    e.Handled = true;
                    break;

                case Keys.Down:
                    if (_handleArrows)
                        if (ParseUserInput())
                        {
                            SetTime();
                            HandleDownKey();
                        }
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);
        }

        private void HandleDownKey()
        {
            // SetTime commits the stepped value, raises ValueChanged and rewrites the text.
            _auxTime = _auxTime.SubMinutes(_timeStep);
            SetTime();
        }

        private void HandleUpKey()
        {
            _auxTime = _auxTime.AddMinutes(_timeStep);
            SetTime();
        }

        private bool ParseUserInput()
        {
            try
            {
                // On any exception _auxTime keeps its last good value, so a later SetTime commits
                // nothing new.
                _auxTime = TimeValue.FromText(Text, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                // Text that is not a time is reported as false; the callers flag it with
                // ParseError or keep the last good value.
                return false;
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // When the text is valid, or errors are not marked, leaving clears the error and
            // normalizes Text to _mainTime's string form.
            if (!this.ParseUserInput() && _markError) ParseError = true;
            else
            {
                ParseError = false;
                SetTime();
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Raised when the text becomes empty, before that empty text is parsed.
        /// </summary>
        public event EventHandler ValueCleaned;
        
        protected override void OnTextChanged(EventArgs e)
        {
            if (Text == "")
                if (ValueCleaned != null)
                    ValueCleaned(this, EventArgs.Empty);
            // Valid text is committed on every keystroke; display is false because writing Text
            // here would re-enter this handler and replace what the user is typing.
            if (!ParseUserInput() && _markError) ParseError = true;
            else
            {
                ParseError = false;
                SetTime(display: false);
            }

            base.OnTextChanged(e);
        }
        #endregion

        /// <summary>
        /// Overriding this lets a subclass react to or suppress ValueChanged, as SetTime calls it
        /// on each change.
        /// </summary>
        protected virtual void NotifyValueChanged(object sender, EventArgs ea)
        {
            if (ValueChanged != null) ValueChanged(sender, ea);
        }

        private void SetTime()
        {
            SetTime(true);
        }

        private void SetTime(bool display)
        {
            // Compares with TimeValue's != and stores a Clone of _auxTime in _mainTime, so a later
            // step of _auxTime does not alter the committed value.
            if (_auxTime != _mainTime)
            {
                _mainTime = _auxTime.Clone();
                NotifyValueChanged(this, EventArgs.Empty);
            }

            if (display)
                DisplayTime();
        }

        #region Свойства

        [DefaultValue(0), Description("Step for incrementing/decrementing value in minutes")]
        public long TimeChangeStep
        {
            get { return _timeStep; }
            set
            {
                // Zero or negative steps throw; setting the current value is a no-op.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("TimeChangeStep", "TimeChangeStep must be more than 0");
                if (value != _timeStep)
                    _timeStep = value;
            }
        }

        [DefaultValue(true), Description("Handle Up and Down arrow keys. Works even with ReadOnly property set to true")]
        public bool HandleArrowKeys
        {
            get { return _handleArrows; }
            set
            {
                if (_handleArrows != value)
                    _handleArrows = value;
            }
        }

        [DefaultValue(typeof(TimeValue), "0:0"), TypeConverter(typeof(TimeValueConverter)), Bindable(true)]
        public TimeValue Value
        {
            get { return _mainTime; }
            set
            {
                // A null value throws; a differing value is committed through _auxTime, so
                // ValueChanged fires and the text is rewritten.
                if(value == null) throw new ArgumentNullException("Value", "Value can't be null!");

                if(value != _mainTime)
                {
                    _auxTime = value;
                    SetTime();
                }
                else if (Text == "")SetTime();
            }
        }

        object IPropertyValueEditor.PropertyValue
        {
            get { return Value; }
            set 
            {
                // Null is ignored; a TimeValue is used as is, a string is parsed with the current
                // culture (a parse exception reaches the caller), an Int32 goes to the TimeValue
                // constructor, and any other type is ignored.
                if (value == null) return;
                if (value.GetType() == typeof(TimeValue))
                    Value = (TimeValue) value;
                else if (value.GetType() == typeof(String))
                    Value = TimeValue.FromText((String) value, CultureInfo.CurrentCulture);
                else if (value.GetType() == typeof(Int32))
                    Value = new TimeValue((Int32) value);
            }
        }
        #endregion

        public void DisplayTime()
        {
            // ParseError is cleared, since the text now comes from a committed value.
            Text = _mainTime.ToString();
            ParseError = false;
        }

        #region Выключаемые UI-эффекты
        /// <summary>
        /// These members only forward to the base class; the attributes hide them from the property
        /// grid, IntelliSense and designer serialization.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Multiline
        {
            get { return base.Multiline; }
            set { base.Multiline = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new char PasswordChar
        {
            get { return base.PasswordChar; }
            set { base.PasswordChar = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ScrollBars ScrollBars
        {
            get { return base.ScrollBars; }
            set { base.ScrollBars = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool WordWrap
        {
            get { return base.WordWrap; }
            set { base.WordWrap = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new CharacterCasing CharacterCasing
        {
            get { return base.CharacterCasing; }
            set { base.CharacterCasing = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string[] Lines
        {
            get { return base.Lines; }
            set { base.Lines = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool AcceptsReturn
        {
            get { return base.AcceptsReturn; }
            set { base.AcceptsReturn = value; }
        }

        
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ParseError
        {
            get { return base.ParseError; }
            set { base.ParseError = value; }
        }

        #endregion

        /// <summary>
        /// The interface event forwards handlers to the control's own KeyDown event, so they see
        /// the same key presses as OnKeyDown.
        /// </summary>
        event KeyEventHandler IPropertyValueEditor.KeyDown
        {
            add
            {
                KeyDown += value;
            }
            remove
            {
                KeyDown -= value;
            }
        }
    }
}
