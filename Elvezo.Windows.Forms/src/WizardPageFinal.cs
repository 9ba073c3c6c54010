/*
 * Final wizard page with a stretched picture along its left edge, title, description and
 * finish-hint labels to its right, and an icon box that can be hidden. The base page's change
 * hooks for title, description, header image and icon image copy each new value into the matching
 * control, so the page shows what was last set on the base properties. ShowIcon shows or hides the
 * icon box and raises ShowIconChanged only when the value changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Closing page that shows its own title, description, side picture and optional icon. It fills
    /// its parent and is hidden from the toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class WizardPageFinal : WizardPage
    {
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.PictureBox imgHeader;
        private System.Windows.Forms.Label lbFinishHint;
        private System.Windows.Forms.PictureBox imgIcon;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the last value given to ShowIcon. The setter compares against this field rather
        /// than imgIcon.Visible, because Visible reads false while the page is hidden and would
        /// make a real change look like no change.
        /// </summary>
        private bool showIcon = true;

        public WizardPageFinal()
        {
            InitializeComponent();
            ShowHeader = false;
            // With Fill docking, the designer Size of 776x408 is only a starting point. The
            // anchored labels then stretch with the page, while the side picture keeps its
            // 168-pixel width.
            Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The side picture spans x 0 to 168 and the labels start at x 178. The icon box at x 120
        /// to 170 overlaps the picture's right edge. It is added to Controls first, which puts it
        /// at the front of the z-order, so it draws over the picture.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbDescription = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.imgHeader = new System.Windows.Forms.PictureBox();
            this.lbFinishHint = new System.Windows.Forms.Label();
            this.imgIcon = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right);
            this.lbDescription.BackColor = System.Drawing.Color.Transparent;
            this.lbDescription.Location = new System.Drawing.Point(178, 64);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(574, 316);
            this.lbDescription.TabIndex = 16;
            this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbTitle
            // 
            this.lbTitle.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right);
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lbTitle.Location = new System.Drawing.Point(178, 8);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(574, 48);
            this.lbTitle.TabIndex = 15;
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // imgHeader
            // 
            this.imgHeader.Dock = System.Windows.Forms.DockStyle.Left;
            this.imgHeader.Location = new System.Drawing.Point(0, 0);
            this.imgHeader.Name = "imgHeader";
            this.imgHeader.Size = new System.Drawing.Size(168, 408);
            this.imgHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgHeader.TabIndex = 14;
            this.imgHeader.TabStop = false;
            // 
            // lbFinishHint
            // 
            this.lbFinishHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lbFinishHint.BackColor = System.Drawing.Color.Transparent;
            this.lbFinishHint.Location = new System.Drawing.Point(178, 384);
            this.lbFinishHint.Name = "lbFinishHint";
            this.lbFinishHint.Size = new System.Drawing.Size(604, 16);
            this.lbFinishHint.TabIndex = 17;
            this.lbFinishHint.Text = "Для завершения работы мастера нажмите \"Завершить\"";
            // 
            // imgIcon
            // 
            this.imgIcon.BackColor = System.Drawing.Color.Transparent;
            this.imgIcon.Location = new System.Drawing.Point(120, 16);
            this.imgIcon.Name = "imgIcon";
            this.imgIcon.Size = new System.Drawing.Size(50, 50);
            this.imgIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgIcon.TabIndex = 23;
            this.imgIcon.TabStop = false;
            // 
            // WizardPageFinal
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.imgIcon);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.imgHeader);
            this.Controls.Add(this.lbFinishHint);
            this.Name = "WizardPageFinal";
            this.Size = new System.Drawing.Size(776, 408);
            this.ResumeLayout(false);
				
        }

        [Browsable(true)]
        [Category("Wizard Page")]
        [Description("Показывать иконку ?")]
        [DefaultValue(true)]
        public bool ShowIcon
        {
            // Reads the control's effective visibility, so it reports false while the page itself
            // is not shown.
            get { return imgIcon.Visible; }
            set
            {
                // Returns early on an unchanged value so ShowIconChanged fires only on a real
                // change.
                if (value == showIcon)
                    return;
                showIcon = value;
                imgIcon.Visible = value;
                OnShowIconChanged(EventArgs.Empty);
            }
        }

        [Category("Wizard Page")]
        public event EventHandler ShowIconChanged;
        protected virtual void OnShowIconChanged(EventArgs eventArgs)
        {
            // The null check covers the case where no handler is attached.
            if (ShowIconChanged != null) ShowIconChanged(this, eventArgs);
        }

        /// <summary>
        /// Each override below first lets the base raise its change event, then copies the base
        /// property into the matching control.
        /// </summary>
        protected override void OnDescriptionChanged(EventArgs eventArgs)
        {
            base.OnDescriptionChanged(eventArgs);
            lbDescription.Text = Description;
        }

        protected override void OnTitleChanged(EventArgs eventArgs)
        {
            base.OnTitleChanged(eventArgs);
            lbTitle.Text = Title;
        }

        protected override void OnHeaderImageChanged(EventArgs eventArgs)
        {
            base.OnHeaderImageChanged(eventArgs);
            imgHeader.Image = HeaderImage;
        }
        
        /// <summary>
        /// The icon box is 50x50 with CenterImage, so a larger image is clipped rather than scaled.
        /// </summary>
        protected override void OnIconImageChanged(EventArgs eventArgs)
        {
            base.OnIconImageChanged(eventArgs);
            imgIcon.Image = IconImage;
        }
    }
}
