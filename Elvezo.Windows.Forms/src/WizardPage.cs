using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// One step of a wizard, placed in a WizardPanel. Title is the control's Text. Each change of
    /// Title, Description, HeaderImage, IconImage or ShowHeader is passed to the hosting panel, which
    /// redraws its header for the shown page.
    /// </summary>
    [ToolboxItem(false)]
    public class WizardPage : UserControl
    {
        private string _description = "";
        private Image _headerImage;
        private Image _iconImage;
        private bool _showHeader = true;

        /// <summary>
        /// Reads and writes Text, so a page titled through Text or Title shows the same caption.
        /// </summary>
        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Page title")]
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Page description")]
        [DefaultValue("")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (value == null) value = "";
                if (value == _description) return;
                _description = value;
                OnDescriptionChanged(EventArgs.Empty);
            }
        }

        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Header image")]
        [DefaultValue(null)]
        public Image HeaderImage
        {
            get { return _headerImage; }
            set
            {
                if (value == _headerImage) return;
                _headerImage = value;
                OnHeaderImageChanged(EventArgs.Empty);
            }
        }

        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Icon image")]
        [DefaultValue(null)]
        public Image IconImage
        {
            get { return _iconImage; }
            set
            {
                if (value == _iconImage) return;
                _iconImage = value;
                OnIconImageChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// When true the hosting panel draws the title, description and images in a strip above the
        /// page; pages that draw their own title turn it off.
        /// </summary>
        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Show the panel header above the page")]
        [DefaultValue(true)]
        public bool ShowHeader
        {
            get { return _showHeader; }
            set
            {
                if (value == _showHeader) return;
                _showHeader = value;
                NotifyPanel();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnTitleChanged(e);
        }

        protected virtual void OnTitleChanged(EventArgs e)
        {
            NotifyPanel();
        }

        protected virtual void OnDescriptionChanged(EventArgs e)
        {
            NotifyPanel();
        }

        protected virtual void OnHeaderImageChanged(EventArgs e)
        {
            NotifyPanel();
        }

        protected virtual void OnIconImageChanged(EventArgs e)
        {
            NotifyPanel();
        }

        private void NotifyPanel()
        {
            WizardPanel panel = Parent as WizardPanel;
            if (panel != null)
                panel.PageChanged(this);
        }
    }
}
