using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Hosts WizardPage controls and shows one at a time, above a bar of WizardButtons. Pages are
    /// the WizardPage children, in the order they were added. Back and Next (and Skip, when such a
    /// button is added) raise their event and then show the previous or next page; Finish raises
    /// FinishPressed; Cancel goes through InvokeCancel. Pages whose ShowHeader is true get a
    /// strip above them with their title, description and images.
    /// </summary>
    public class WizardPanel : Control, ISupportInitialize
    {
        internal const string BackCode = "back";
        internal const string NextCode = "next";
        internal const string SkipCode = "skip";
        internal const string FinishCode = "finish";
        internal const string CancelCode = "cancel";

        private const int HeaderHeight = 58;
        private const int ButtonBarHeight = 47;

        private readonly WizardButtonCollection _buttons;
        private readonly List<WizardPage> _pages = new List<WizardPage>();
        private readonly FlowLayoutPanel _buttonBar;
        private readonly WizardHeader _header;
        private WizardPage _current;
        private bool _initializing;

        public event ChangePageEventHandler SkipPressed;
        public event ChangePageEventHandler BackPressed;
        public event ChangePageEventHandler NextPressed;
        public event EventHandler FinishPressed;
        public event CancelEventHandler CancelPressed;

        public WizardPanel()
        {
            _header = new WizardHeader(this);
            _header.Dock = DockStyle.Top;
            _header.Height = HeaderHeight;
            _header.Visible = false;

            // Right-to-left flow puts the first child at the right edge; ArrangeButtons keeps the
            // children in reverse collection order so the buttons read left to right.
            _buttonBar = new FlowLayoutPanel();
            _buttonBar.Dock = DockStyle.Bottom;
            _buttonBar.Height = ButtonBarHeight;
            _buttonBar.FlowDirection = FlowDirection.RightToLeft;
            _buttonBar.WrapContents = false;
            _buttonBar.Padding = new Padding(0, 12, 4, 0);
            _buttonBar.Paint += new PaintEventHandler(buttonBar_Paint);

            Controls.Add(_buttonBar);
            Controls.Add(_header);

            _buttons = new WizardButtonCollection(this);
            _buttons.Add(CreateButton(BackCode, "< Назад"));
            _buttons.Add(CreateButton(NextCode, "Далее >"));
            _buttons.Add(CreateButton(FinishCode, "Завершить"));
            _buttons.Add(CreateButton(CancelCode, "Отмена"));
            UpdateButtons();
        }

        /// <summary>
        /// The buttons of the bar, left to right. Adding a button with the code "skip" enables
        /// SkipPressed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WizardButtonCollection Buttons
        {
            get { return _buttons; }
        }

        /// <summary>
        /// Raises CancelPressed and returns true when no handler set Cancel, i.e. the wizard may
        /// close.
        /// </summary>
        public bool InvokeCancel()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (CancelPressed != null) CancelPressed(this, e);
            return !e.Cancel;
        }

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            if (_current == null && _pages.Count > 0) ShowPage(_pages[0]);
            else UpdateButtons();
        }

        /// <summary>
        /// A new page fills the area between the header and the button bar: it is docked Fill and
        /// moved to the front, because docking runs from the last child to the first and the fill
        /// must come after the header and the bar. The first page is shown, later ones are hidden.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            WizardPage page = e.Control as WizardPage;
            if (page == null) return;

            _pages.Add(page);
            page.Dock = DockStyle.Fill;
            page.BringToFront();
            if (_current == null && !_initializing) ShowPage(page);
            else
            {
                page.Visible = page == _current;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Removing the shown page shows the one that took its place, or the new last page.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            WizardPage page = e.Control as WizardPage;
            if (page == null) return;

            int index = _pages.IndexOf(page);
            _pages.Remove(page);
            if (page != _current)
            {
                UpdateButtons();
                return;
            }
            _current = null;
            if (_pages.Count > 0) ShowPage(_pages[Math.Min(index, _pages.Count - 1)]);
            else UpdateButtons();
        }

        /// <summary>
        /// Called by a page when a property the header shows has changed.
        /// </summary>
        internal void PageChanged(WizardPage page)
        {
            if (page == _current) UpdateHeader();
        }

        internal void AttachButton(WizardButton button)
        {
            _buttonBar.Controls.Add(button);
            ArrangeButtons();
            UpdateButtons();
        }

        internal void DetachButton(WizardButton button)
        {
            _buttonBar.Controls.Remove(button);
        }

        internal void PerformButton(WizardButton button)
        {
            int index = _pages.IndexOf(_current);
            switch (button.Code)
            {
                case BackCode:
                    if (index <= 0) return;
                    if (BackPressed != null) BackPressed(this, new ChangePageEventArgs());
                    ShowPage(_pages[index - 1]);
                    break;
                case NextCode:
                    if (index >= _pages.Count - 1) return;
                    if (NextPressed != null) NextPressed(this, new ChangePageEventArgs());
                    ShowPage(_pages[index + 1]);
                    break;
                case SkipCode:
                    if (index >= _pages.Count - 1) return;
                    if (SkipPressed != null) SkipPressed(this, new ChangePageEventArgs());
                    ShowPage(_pages[index + 1]);
                    break;
                case FinishCode:
                    if (FinishPressed != null) FinishPressed(this, EventArgs.Empty);
                    break;
                case CancelCode:
                    InvokeCancel();
                    break;
            }
        }

        private static WizardButton CreateButton(string code, string text)
        {
            WizardButton button = new WizardButton();
            button.Code = code;
            button.Text = text;
            button.Size = new Size(75, 23);
            button.Margin = new Padding(4, 0, 4, 0);
            return button;
        }

        private void ShowPage(WizardPage page)
        {
            _current = page;
            foreach (WizardPage p in _pages)
                p.Visible = p == page;
            UpdateHeader();
            UpdateButtons();
        }

        private void UpdateHeader()
        {
            _header.Visible = _current != null && _current.ShowHeader;
            _header.Invalidate();
        }

        /// <summary>
        /// Back needs a page before the shown one, Next and Skip a page after it; Finish is enabled
        /// on the last page only.
        /// </summary>
        private void UpdateButtons()
        {
            int index = _pages.IndexOf(_current);
            bool last = index >= _pages.Count - 1;
            foreach (WizardButton button in _buttons)
            {
                switch (button.Code)
                {
                    case BackCode:
                        button.Enabled = index > 0;
                        break;
                    case NextCode:
                    case SkipCode:
                        button.Enabled = !last;
                        break;
                    case FinishCode:
                        button.Enabled = last;
                        break;
                }
            }
        }

        private void ArrangeButtons()
        {
            for (int i = 0; i < _buttons.Count; i++)
                _buttonBar.Controls.SetChildIndex(_buttons[i], _buttons.Count - 1 - i);
        }

        /// <summary>
        /// Etched line along the top edge of the bar.
        /// </summary>
        private void buttonBar_Paint(object sender, PaintEventArgs e)
        {
            int width = _buttonBar.ClientSize.Width;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, width, 0);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, width, 1);
        }

        /// <summary>
        /// Strip above a page: HeaderImage stretched as background, the bold title, the
        /// description below it, IconImage at the right, an etched line at the bottom.
        /// </summary>
        private class WizardHeader : Control
        {
            private readonly WizardPanel _owner;

            public WizardHeader(WizardPanel owner)
            {
                _owner = owner;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                         ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
                BackColor = SystemColors.Window;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                WizardPage page = _owner._current;
                if (page == null) return;

                Graphics g = e.Graphics;
                Rectangle client = ClientRectangle;
                if (page.HeaderImage != null)
                    g.DrawImage(page.HeaderImage, client);

                int textRight = client.Right - 8;
                if (page.IconImage != null)
                {
                    Image icon = page.IconImage;
                    int size = Math.Min(client.Height - 8, Math.Max(icon.Width, icon.Height));
                    float scale = (float)size / Math.Max(icon.Width, icon.Height);
                    int w = (int)(icon.Width * scale);
                    int h = (int)(icon.Height * scale);
                    int x = client.Right - 8 - w;
                    g.DrawImage(icon, x, (client.Height - h) / 2, w, h);
                    textRight = x - 8;
                }

                using (Font titleFont = new Font(Font, FontStyle.Bold))
                {
                    Rectangle title = new Rectangle(16, 8, Math.Max(0, textRight - 16), titleFont.Height);
                    TextRenderer.DrawText(g, page.Title, titleFont, title, ForeColor,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                    Rectangle description = new Rectangle(32, title.Bottom + 4, Math.Max(0, textRight - 32),
                        client.Height - title.Bottom - 8);
                    TextRenderer.DrawText(g, page.Description, Font, description, ForeColor,
                        TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }

                g.DrawLine(SystemPens.ControlDark, 0, client.Bottom - 2, client.Right, client.Bottom - 2);
                g.DrawLine(SystemPens.ControlLightLight, 0, client.Bottom - 1, client.Right, client.Bottom - 1);
            }
        }
    }
}
