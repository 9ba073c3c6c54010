/*
 * A fixed-size dialog form that hosts a WizardPanel with a welcome page and passes the panel's
 * Back, Next, Skip, Finish and Cancel events to virtual methods that subclasses override. Finish
 * closes the form with OK and Cancel closes it with Cancel. Each of these first raises a flag, so
 * the Closing handler can tell a close started by the panel from any other close. For any other
 * close, the handler asks the panel's InvokeCancel and keeps the form open when it returns false.
 * After the form closes, OnClosed turns every result except OK into Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    public class WizardDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Protected so that derived dialogs can reach the panel, for example to add their own
        /// pages.
        /// </summary>
        protected Elvezo.Windows.Forms.WizardPanel wizardPanel;
        private Elvezo.Windows.Forms.WizardPageWelcome wizardPageWelcome1;
        /// <summary>
        /// Set by OnFinish and cleared by the next Closing, so it covers a single close only.
        /// </summary>
        private bool _finishPressed;
        private bool _cancelProcessed;
        
        private System.ComponentModel.Container components = null;

        public WizardDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This container is never assigned here, so the check only disposes it if a
                // derived class creates one.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.wizardPanel = new Elvezo.Windows.Forms.WizardPanel();
            this.wizardPageWelcome1 = new Elvezo.Windows.Forms.WizardPageWelcome();
            ((System.ComponentModel.ISupportInitialize)(this.wizardPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardPanel
            // 
            this.wizardPanel.Controls.Add(this.wizardPageWelcome1);
            this.wizardPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPanel.Location = new System.Drawing.Point(0, 0);
            this.wizardPanel.Name = "wizardPanel";
            this.wizardPanel.Size = new System.Drawing.Size(512, 355);
            this.wizardPanel.TabIndex = 0;
            this.wizardPanel.SkipPressed += new Elvezo.Windows.Forms.ChangePageEventHandler(this.wizardPanel_Skip);
            this.wizardPanel.FinishPressed += new System.EventHandler(this.wizardPanel_Finish);
            this.wizardPanel.BackPressed += new Elvezo.Windows.Forms.ChangePageEventHandler(this.wizardPanel_Back);
            this.wizardPanel.NextPressed += new Elvezo.Windows.Forms.ChangePageEventHandler(this.wizardPanel_Next);
            this.wizardPanel.CancelPressed += new System.ComponentModel.CancelEventHandler(this.wizardPanel_Cancel);
            // 
            // wizardPageWelcome1
            // 
            this.wizardPageWelcome1.BackColor = System.Drawing.Color.White;
            this.wizardPageWelcome1.Description = "Данный мастер поможет вам ...";
            this.wizardPageWelcome1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageWelcome1.Location = new System.Drawing.Point(0, 0);
            this.wizardPageWelcome1.Name = "wizardPageWelcome1";
            this.wizardPageWelcome1.Size = new System.Drawing.Size(512, 308);
            this.wizardPageWelcome1.TabIndex = 0;
            // 
            // WizardDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 355);
            this.Controls.Add(this.wizardPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardDialog";
            this.ShowInTaskbar = true;
            this.Text = "WizardDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WizardDialog_Closing);
            this.Closed += new System.EventHandler(this.WizardDialog_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.wizardPanel)).EndInit();
            this.ResumeLayout(false);
        }

        private void wizardPanel_Back(object sender, Elvezo.Windows.Forms.ChangePageEventArgs e)
        {
            OnBack();
        }

        private void wizardPanel_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The panel's CancelEventArgs is passed on so that overrides can read or set it, but
            // the base OnCancel does not look at it.
            OnCancel(e);
        }

        private void wizardPanel_Finish(object sender, System.EventArgs e)
        {
            OnFinish();
        }

        private void wizardPanel_Next(object sender, Elvezo.Windows.Forms.ChangePageEventArgs e)
        {
            OnNext();
        }

        private void wizardPanel_Skip(object sender, Elvezo.Windows.Forms.ChangePageEventArgs e)
        {
            OnSkip();
        }

        protected virtual void OnBack()
        {
        }

        /// <summary>
        /// Keeps the OK that Finish set; any other close ends as Cancel.
        /// </summary>
        protected virtual void OnClosed()
        {
            if (DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The flag is set before DialogResult, because Mono closes a modal form as soon as
        /// DialogResult is set and WizardDialog_Closing must already see it.
        /// </summary>
        protected virtual void OnFinish()
        {
            _finishPressed = true;
            DialogResult = DialogResult.OK;
        }

        protected virtual void OnNext()
        {
        }

        protected virtual void OnSkip()
        {
        }

        /// <summary>
        /// Setting the flag stops WizardDialog_Closing from running the cancel a second time; it is
        /// set first for the same reason as in OnFinish.
        /// </summary>
        protected virtual void OnCancel(CancelEventArgs eventArgs)
        {
            _cancelProcessed = true;
            this.DialogResult = DialogResult.Cancel;
        }

        public void WizardDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_finishPressed || _cancelProcessed)
            {
                // Both flags are reset so that a later close of the same form again goes through
                // the cancel check below.
                _finishPressed = false;
                _cancelProcessed = false;
                return;
            }
            
            // Cancel pressed by pressing X close button
            if (!wizardPanel.InvokeCancel())
                e.Cancel = true;
        }

        private void WizardDialog_Closed(object sender, System.EventArgs e)
        {
            // OnClosed runs after the form has closed, so it can only adjust DialogResult and
            // cannot keep the form open.
            OnClosed();
        }
    }
}
