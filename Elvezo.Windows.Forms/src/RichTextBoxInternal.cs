/*
 * A rich-text editor for property values paints its own one-pixel border whose colour reflects an
 * error flag or focus, and replaces the standard context menu with its own editing menu. After the
 * base control paints, WndProc draws the border; the colour setters, ParseError and focus changes
 * all call Invalidate so the border is redrawn. A context-menu message is routed through
 * ShowContextMenu, which asks the overridable FillContextMenu for entries and shows the popup only
 * when there are some. The IPropertyValueEditor members expose Text as the value and forward
 * KeyDown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Elvezo.Collections;

namespace Elvezo.Windows.Forms
{
    public class RichTextBoxInternal : RichTextBox, IPropertyValueEditor
    {
        private Color _borderColorError = Color.Red;
        private Color _borderColor = Color.LightGray;
        private Color _borderColorSelected = Color.Black;
        private Color _backColorError = Color.White;

        private bool _parseError = false;

        private bool _preprocessTabKey = false;

        public RichTextBoxInternal()
        {
            // FixedSingle keeps a one-pixel frame inside the client area for the custom border to
            // cover when WndProc paints.
            BorderStyle = BorderStyle.FixedSingle;
            AcceptsReturn = true;
            TextAlign = HorizontalAlignment.Left;
        }

        #region IPropertyValueEditor Members

        object IPropertyValueEditor.PropertyValue
        {
            get
            {
                return Text;
            }
            set
            {
                // Convert.ToString turns null into an empty string, so assigning null clears the
                // text.
                Text = Convert.ToString(value);
            }
        }

        public bool AcceptsReturn { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [DefaultValue(false)]
        public bool PreprocessTabKey
        {
            get { return _preprocessTabKey; }
            set { _preprocessTabKey = value; }
        }

        /// <summary>
        /// Painted border colour, by precedence: ParseError wins over focus, and focus wins over
        /// the plain colour.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_PAINT = 15;
            const int WM_CONTEXTMENU = 0x007B;
            if (m.Msg == WM_PAINT)
            {
                // The base paints the text first, so the border drawn afterwards lies on top of
                // its edges.
                base.WndProc(ref m);
                var graphics = Graphics.FromHwnd(m.HWnd);
                Color borderColor;
                if (_parseError)
                    borderColor = _borderColorError;
                else if (Focused)
                    borderColor = _borderColorSelected;
                else
                    borderColor = _borderColor;
                ControlPaint.DrawBorder(graphics, ClientRectangle, borderColor, ButtonBorderStyle.Solid);
                graphics.Dispose();
            }
            else if (m.Msg == WM_CONTEXTMENU)
            {
                // LParam holds screen X in the low word and Y in the high word; the short casts
                // keep negative coordinates on monitors left of or above the primary one. For
                // example 0x00C80064 gives (100, 200).
                var menuPosition = new Point((short)((int)m.LParam & 0xFFFF), (short)((int)m.LParam >> 16));
                // A keyboard-opened menu reports -1 coordinates, so the menu is placed at the
                // control's lower-left corner in screen coordinates instead.
                if (menuPosition.X == -1 || menuPosition.Y == -1)
                    ShowContextMenu(PointToScreen(new Point(0, Height)));
                else
                    ShowContextMenu(menuPosition);
            }
            // Tab and Shift+Tab are input keys while PreprocessTabKey is set (IsInputKey), so
            // base.WndProc raises KeyDown for them once.
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// With PreprocessTabKey set, Tab, Shift+Tab, Return and Escape count as input keys, so the
        /// form does not use them for focus moves or its accept and cancel buttons. The control
        /// receives them and raises KeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (PreprocessTabKey && (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab) ||
                keyData == Keys.Return || keyData == Keys.Escape))
                return true;
            else
                return base.IsInputKey(keyData);
        }

        [DefaultValue(typeof(Color), "LightGray")]
        public Color BorderColor
        {
            get { return _borderColor; }

            set
            {
                // Invalidate is called only on a real change, so assigning the same colour causes
                // no repaint.
                if (_borderColor != value)
                {
                    _borderColor = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColorSelected
        {
            get { return _borderColorSelected; }

            set
            {
                if (_borderColorSelected != value)
                {
                    _borderColorSelected = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(Color), "Red")]
        public Color BorderColorError
        {
            get { return _borderColorError; }

            set
            {
                if (_borderColorError != value)
                {
                    _borderColorError = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(Color), "White")]
        public Color BackColorError
        {
            get { return _backColorError; }

            set
            {
                if (_backColorError != value)
                {
                    _backColorError = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool ParseError
        {
            get
            {
                return _parseError;
            }
            set
            {
                // Setting an unchanged value returns early and does not trigger a repaint.
                if (_parseError == value)
                    return;
                _parseError = value;
                Invalidate();
            }
        }

        public virtual void SetSelection(int start, int length)
        {
            Select(start, length);
        }

        public virtual bool SetInitial(string initial)
        {
            Text = initial;
            // Always reports success; overrides can return false to reject the initial value.
            return true;
        }

        #endregion

        #region Event Handlers

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Repainting on focus changes switches the border between the selected and plain
            // colours.
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }
        #endregion

        private void ShowContextMenu(Point menuPosition)
        {
            var menu = new PopupMenu();

            FillContextMenu(menu);

            // An override of FillContextMenu that adds no entries suppresses the popup entirely.
            if (menu.MenuCommands.Count != 0)
            {
                // The control takes focus before the menu opens, so commands such as Cut and Paste
                // act on this control.
                Focus();
                MenuCommand command = menu.TrackPopup(menuPosition);
            }
        }

        /// <summary>
        /// Builds the Undo, Cut, Copy, Paste, Delete and Select All entries in that order, with two
        /// separators. Each entry's enabled state is set through the index that Add returns.
        /// </summary>
        protected virtual void FillContextMenu(PopupMenu menu)
        {
            int index = 0;

            bool dataPresents = false;
            // If the clipboard cannot be read, the exception is swallowed, dataPresents stays
            // false, and Paste is disabled.
            try
            {
                var tmp = Clipboard.GetDataObject();
                dataPresents = tmp.GetDataPresent(DataFormats.StringFormat);
            }
            catch (Exception)
            {
            }

            index = menu.MenuCommands.Add(new MenuCommand("Отменить", new MenuCommandEventHandler(OnUndoMenuClick)));
            menu.MenuCommands[index].Enabled = CanUndo && !ReadOnly;

            menu.MenuCommands.Add(new MenuCommand("-"));

            index = menu.MenuCommands.Add(new MenuCommand("Вырезать", new MenuCommandEventHandler(OnCutMenuClick)));
            menu.MenuCommands[index].Enabled = SelectedText != "" && !ReadOnly;

            index = menu.MenuCommands.Add(new MenuCommand("Скопировать", new MenuCommandEventHandler(OnCopyMenuClick)));
            menu.MenuCommands[index].Enabled = SelectedText != "";

            index = menu.MenuCommands.Add(new MenuCommand("Вставить", new MenuCommandEventHandler(OnPasteMenuClick)));
            // Paste is enabled only when the control is editable and the clipboard holds text;
            // both operands are always evaluated.
            menu.MenuCommands[index].Enabled = !ReadOnly & dataPresents;

            index = menu.MenuCommands.Add(new MenuCommand("Удалить", new MenuCommandEventHandler(OnDeleteMenuClick)));
            menu.MenuCommands[index].Enabled = SelectedText != "" && !ReadOnly;

            menu.MenuCommands.Add(new MenuCommand("-"));

            index = menu.MenuCommands.Add(new MenuCommand("Выделить всё", new MenuCommandEventHandler(OnSelectAllMenuClick)));
            // Select All is disabled when the text is empty or already fully selected.
            menu.MenuCommands[index].Enabled = Text != "" && SelectedText != Text;
        }

        #region Context Menu Events

        private void OnUndoMenuClick(object sender, MenuCommandEventArgs e)
        {
            Undo();
        }

        private void OnCutMenuClick(object sender, MenuCommandEventArgs e)
        {
            Cut();
        }

        private void OnCopyMenuClick(object sender, MenuCommandEventArgs e)
        {
            Copy();
        }

        private void OnPasteMenuClick(object sender, MenuCommandEventArgs e)
        {
            Paste();
        }

        private void OnDeleteMenuClick(object sender, MenuCommandEventArgs e)
        {
            // Replaces the selection with nothing. This removes the text without going through the
            // clipboard.
            SelectedText = "";
        }

        private void OnSelectAllMenuClick(object sender, MenuCommandEventArgs e)
        {
            SelectAll();
        }

        #endregion

        /// <summary>
        /// The interface event adds and removes handlers on the control's own KeyDown event, so
        /// subscribers through either route see the same key presses.
        /// </summary>
        event KeyEventHandler IPropertyValueEditor.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }
    }
}
