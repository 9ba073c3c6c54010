/*
 * Shows the options dialog: a tree of categories and page links on the left, the selected page's
 * control on the right, and OK, Apply and Cancel below. Building the form loads every page from
 * its editor, then selects the first link. OK and Apply walk the tree and save each page whose
 * control has been created, and Apply then reloads all pages. Showing a page adds its control
 * through BeginInvokeUtils. That call defers the add to the form's message loop and waits for the
 * window handle if the form is still being constructed.
 */
using System; 
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading.Tasks;
using Ralnevio.Interfaces;

namespace Elvezo.Windows.Forms
{
	
  public class OptionsForm : Form, IDisposableControl
  {
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblSubtitle;
    private System.Windows.Forms.ImageList ilOptionsTree;
    private System.Windows.Forms.Panel pnlButtons;
    private LayoutBar tvOptions;
    private System.Windows.Forms.Label lblDelimiterTop;
    private System.Windows.Forms.Label lblDelimiterBottom;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel pnlOptions;
    private System.Windows.Forms.Splitter splCatalog;
    private OptionsDialogPageCollection _pages;
    private Button btnApply;
    private LayoutItem _firstOption;

    public OptionsForm(OptionsDialogPageCollection pages)
    {
      _pages = pages;
      InitializeComponent();
      tvOptions.Margins = new IndentSize(2,2,2,2);
      BuildForm();

      // The first page is shown from the constructor, before the window handle exists, which is
      // why OptionClick defers adding the control.
      if (_firstOption != null) OptionClick(_firstOption,EventArgs.Empty);

    }

    /// <summary>
    /// Categories are matched by their text and created in the order they are first met. Links are
    /// added in collection order within each category.
    /// </summary>
    public void BuildForm() {
      if (_pages != null) {
        foreach (OptionsDialogPage page in _pages) {
          page.PerformLoad();
          CategoryItem cat = null;
          
          //look for desired category
          foreach(LayoutItem item in tvOptions.Items) {
            if (item is CategoryItem && item.Text==page.Category) {
              cat = (CategoryItem)item;
              break;
            }
          }
          //if not found - create it
          if (cat==null) {
            cat=new CategoryItem();
            cat.Text=page.Category;
            tvOptions.Items.Add(cat);
          }
          LinkButtonItem option = new LinkButtonItem();
          option.Focusable = true;
          option.Text = page.Text;
          option.Tag = page;
          option.Click += new EventHandler(OptionClick);
          cat.Items.Add(option);
          if (_firstOption==null) _firstOption=option;
        }
      }
    }


    protected override void Dispose( bool disposing )
    {
      // Set before disposal so BeginInvokeUtils, and any polling task it started, stop invoking on
      // this form.
      IsDisposing = true;
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
		
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
      this.lblTitle = new System.Windows.Forms.Label();
      this.lblSubtitle = new System.Windows.Forms.Label();
      this.lblDelimiterTop = new System.Windows.Forms.Label();
      this.ilOptionsTree = new System.Windows.Forms.ImageList(this.components);
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnApply = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblDelimiterBottom = new System.Windows.Forms.Label();
      this.tvOptions = new Elvezo.Windows.Forms.LayoutBar();
      this.pnlOptions = new System.Windows.Forms.Panel();
      this.splCatalog = new System.Windows.Forms.Splitter();
      this.pnlButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.BackColor = System.Drawing.Color.White;
      this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lblTitle.Location = new System.Drawing.Point(0, 0);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(712, 24);
      this.lblTitle.TabIndex = 0;
      this.lblTitle.Text = "Options";
      // 
      // lblSubtitle
      // 
      this.lblSubtitle.BackColor = System.Drawing.Color.White;
      this.lblSubtitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblSubtitle.Location = new System.Drawing.Point(0, 24);
      this.lblSubtitle.Name = "lblSubtitle";
      this.lblSubtitle.Size = new System.Drawing.Size(712, 32);
      this.lblSubtitle.TabIndex = 1;
      this.lblSubtitle.Text = "Option description";
      // 
      // lblDelimiterTop
      // 
      this.lblDelimiterTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblDelimiterTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblDelimiterTop.Location = new System.Drawing.Point(0, 56);
      this.lblDelimiterTop.Name = "lblDelimiterTop";
      this.lblDelimiterTop.Size = new System.Drawing.Size(712, 1);
      this.lblDelimiterTop.TabIndex = 2;
      // 
      // ilOptionsTree
      // 
      this.ilOptionsTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilOptionsTree.ImageStream")));
      this.ilOptionsTree.TransparentColor = System.Drawing.Color.Transparent;
      this.ilOptionsTree.Images.SetKeyName(0, "");
      this.ilOptionsTree.Images.SetKeyName(1, "");
      this.ilOptionsTree.Images.SetKeyName(2, "");
      this.ilOptionsTree.Images.SetKeyName(3, "");
      this.ilOptionsTree.Images.SetKeyName(4, "");
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnOk);
      this.pnlButtons.Controls.Add(this.btnApply);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Controls.Add(this.lblDelimiterBottom);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(0, 522);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Size = new System.Drawing.Size(712, 40);
      this.pnlButtons.TabIndex = 4;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnOk.Location = new System.Drawing.Point(448, 8);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 0;
      this.btnOk.Text = "OK";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnApply
      // 
      this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnApply.Location = new System.Drawing.Point(536, 8);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new System.Drawing.Size(80, 23);
      this.btnApply.TabIndex = 2;
      this.btnApply.Text = "Apply";
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnCancel.Location = new System.Drawing.Point(632, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      // 
      // lblDelimiterBottom
      // 
      this.lblDelimiterBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblDelimiterBottom.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblDelimiterBottom.Location = new System.Drawing.Point(0, 0);
      this.lblDelimiterBottom.Name = "lblDelimiterBottom";
      this.lblDelimiterBottom.Size = new System.Drawing.Size(712, 1);
      this.lblDelimiterBottom.TabIndex = 7;
      // 
      // tvOptions
      // 
      this.tvOptions.BackColor = System.Drawing.SystemColors.Control;
      this.tvOptions.Border = Elvezo.Windows.Forms.BorderVisualStyle.None;
      this.tvOptions.DisplayStyle = Elvezo.Windows.Forms.DisplayStyle.TextAndImage;
      this.tvOptions.Dock = System.Windows.Forms.DockStyle.Left;
      this.tvOptions.Indent = 19;
      this.tvOptions.LayoutStyle = Elvezo.Windows.Forms.LayoutStyle.Stack;
      this.tvOptions.Location = new System.Drawing.Point(0, 57);
      this.tvOptions.Name = "tvOptions";
      this.tvOptions.Size = new System.Drawing.Size(224, 465);
      this.tvOptions.TabIndex = 2;
      this.tvOptions.VisualStyle = Elvezo.Windows.Forms.VisualStyle.OfficeXP;
      // 
      // pnlOptions
      // 
      this.pnlOptions.AutoScroll = true;
      this.pnlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlOptions.Location = new System.Drawing.Point(225, 57);
      this.pnlOptions.Name = "pnlOptions";
      this.pnlOptions.Size = new System.Drawing.Size(487, 465);
      this.pnlOptions.TabIndex = 3;
      // 
      // splCatalog
      // 
      this.splCatalog.BackColor = System.Drawing.Color.Black;
      this.splCatalog.CausesValidation = false;
      this.splCatalog.Cursor = System.Windows.Forms.Cursors.VSplit;
      this.splCatalog.Location = new System.Drawing.Point(224, 57);
      this.splCatalog.Name = "splCatalog";
      this.splCatalog.Size = new System.Drawing.Size(1, 465);
      this.splCatalog.TabIndex = 0;
      this.splCatalog.TabStop = false;
      // 
      // OptionsForm
      // 
      this.AcceptButton = this.btnOk;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(712, 562);
      this.Controls.Add(this.pnlOptions);
      this.Controls.Add(this.splCatalog);
      this.Controls.Add(this.tvOptions);
      this.Controls.Add(this.pnlButtons);
      this.Controls.Add(this.lblDelimiterTop);
      this.Controls.Add(this.lblSubtitle);
      this.Controls.Add(this.lblTitle);
      this.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.MaximizeBox = false;
      this.MinimumSize = new System.Drawing.Size(600, 400);
      this.Name = "OptionsForm";
      this.ShowInTaskbar = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Options";
      this.pnlButtons.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void SaveConfig(LayoutItemCollection nodes) {
      foreach(LayoutItem node in nodes) {
        // Category items hold their pages as children, so the walk recurses into them; only items
        // whose Tag is a page are saved.
        if (node is CategoryItem) SaveConfig(((CategoryItem)node).Items);
        if (node.Tag is OptionsDialogPage) ((OptionsDialogPage)node.Tag).PerformSave();
      }
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
      // btnOk has DialogResult.OK, so the form closes after this save. Cancel closes without
      // saving anything.
      SaveConfig(tvOptions.Items);
    }
    /// <summary>
    /// Hides Form.BackColor so the tree follows the form colour. It runs only when set through an
    /// OptionsForm reference, as OptionsDialog does.
    /// </summary>
    public new Color BackColor
    {
      get { return base.BackColor; }
      set
      {
        base.BackColor = value;
        tvOptions.BackColor = value;
      }
    }

    private void OptionClick(object sender, EventArgs e)
    {
      LayoutItem op = (LayoutItem)sender;
      tvOptions.FocusedItem = op;
      OptionsDialogPage page = (OptionsDialogPage)op.Tag;
      page.Control.Visible = true;
      page.Control.Location = new Point(0,0);
      // Only one page control is hosted at a time; Clear removes the previous one without
      // disposing it.
      pnlOptions.Controls.Clear();

      BeginInvokeUtils(this, ()=>pnlOptions.Controls.Add(page.Control));
     

      lblTitle.Text=page.Text;
      lblSubtitle.Text=page.Description;
    }
    /// <summary>
    /// Runs act on ctrl's UI thread through BeginInvoke, never synchronously. If the handle does
    /// not exist yet, it polls every 10 ms on a thread-pool task until the handle appears,
    /// waitingTimeout milliseconds pass, or disposing starts. For example, a handle created after
    /// 35 ms is seen after the fourth wait, at 40 ms. A waitingTimeout of 0 drops act at once, and
    /// a parent that is not a Control does nothing.
    /// </summary>
    public static void BeginInvokeUtils(IDisposableControl parentControl, Action act, int waitingTimeout = 10000)
    {
      if (parentControl is Control ctrl && !parentControl.IsDisposing)
      {
        if (!ctrl.IsHandleCreated)
        {
          if (waitingTimeout == 0) return;

          Task.Run(async () =>
          {
            int elapsed = 0;

            while (!ctrl.IsHandleCreated && (elapsed < waitingTimeout) && !parentControl.IsDisposing)
            {
              await Task.Delay(10);

              elapsed += 10;
            }

            if( (elapsed < waitingTimeout) && !parentControl.IsDisposing)
              ctrl.BeginInvoke(new MethodInvoker(act));
          });
        }
        else ctrl.BeginInvoke(new MethodInvoker(act));
      }
    }
    private void btnApply_Click(object sender, EventArgs e)
    {
      SaveConfig(tvOptions.Items);

      if (_pages != null) {
        foreach (OptionsDialogPage page in _pages) {
          // Reloading after the save puts every editor back in step with the values just stored.
          page.PerformLoad();
        }
      }
    }
    public string ApplyButtonText
    {
      get { return btnApply.Text; }
      set { btnApply.Text = value; }
    }

    public string OkButtonText
    {
      get { return btnOk.Text; }
      set { btnOk.Text = value; }
    }

    public string CancelButtonText
    {
      get { return btnCancel.Text; }
      set { btnCancel.Text = value; }
    }
    public bool IsDisposing { get; private set; }
  }


}
