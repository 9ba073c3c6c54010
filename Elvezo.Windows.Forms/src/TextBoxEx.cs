using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Text box used as a property and cell editor. ParseError shows the text in red; with
    /// UseAutoScrollbar a multiline box shows its vertical scroll bar only while the text does not
    /// fit; CheckHitControl tells an edit loop which windows belong to the box.
    /// </summary>
    public class TextBoxEx : TextBox, IPropertyValueEditor
    {
        private bool _parseError;
        private bool _useAutoScrollbar = true;

        /// <summary>
        /// Marks the text as not understood; the text is then drawn in red.
        /// </summary>
        [DefaultValue(false)]
        public bool ParseError
        {
            get { return _parseError; }
            set
            {
                if (_parseError == value) return;
                _parseError = value;
                // The effective ForeColor has changed; this lets the control refresh its text colour.
                OnForeColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        public override Color ForeColor
        {
            get { return _parseError ? Color.Red : base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// While set, a multiline box switches ScrollBars between Vertical and None as the text
        /// outgrows or fits the box. While cleared, ScrollBars stays as set.
        /// </summary>
        [DefaultValue(true)]
        public bool UseAutoScrollbar
        {
            get { return _useAutoScrollbar; }
            set
            {
                if (_useAutoScrollbar == value) return;
                _useAutoScrollbar = value;
                UpdateAutoScrollbar();
            }
        }

        /// <summary>
        /// True if the window is the box or one of its child windows.
        /// </summary>
        public bool CheckHitControl(IntPtr handle)
        {
            if (handle == IntPtr.Zero || !IsHandleCreated) return false;
            if (handle == Handle) return true;

            for (Control control = Control.FromChildHandle(handle); control != null; control = control.Parent)
            {
                if (control == this) return true;
            }
            return false;
        }

        /// <summary>
        /// The text; a set value is converted with Convert.ToString.
        /// </summary>
        object IPropertyValueEditor.PropertyValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateAutoScrollbar();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateAutoScrollbar();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateAutoScrollbar();
        }

        private void UpdateAutoScrollbar()
        {
            if (!_useAutoScrollbar || !Multiline || !IsHandleCreated) return;

            // Counts wrapped lines too, since the line of the last character includes them.
            int lines = GetLineFromCharIndex(TextLength) + 1;
            int visibleLines = Math.Max(1, ClientSize.Height / Math.Max(1, Font.Height));
            ScrollBars wanted = lines > visibleLines ? ScrollBars.Vertical : ScrollBars.None;
            if (ScrollBars != wanted)
                ScrollBars = wanted;
        }
    }
}
