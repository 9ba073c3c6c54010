using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Button of a WizardPanel. Code names the action the panel takes on a click: "back", "next",
    /// "skip", "finish" or "cancel"; a button with any other code only raises its own Click.
    /// </summary>
    [ToolboxItem(false)]
    public class WizardButton : Button
    {
        private WizardPanel _panel;

        public WizardButton()
        {
            FlatStyle = FlatStyle.System;
        }

        [DefaultValue(null)]
        public string Code { get; set; }

        /// <summary>
        /// Called by WizardButtonCollection: moves the button from the bar of its old panel to the
        /// bar of the new one, or only takes it off when panel is null.
        /// </summary>
        internal void SetWizardPanel(WizardPanel panel)
        {
            if (panel == _panel) return;
            if (_panel != null) _panel.DetachButton(this);
            _panel = panel;
            if (_panel != null) _panel.AttachButton(this);
        }

        /// <summary>
        /// Raises Click first, then lets the panel act on the Code.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_panel != null) _panel.PerformButton(this);
        }
    }
}
