/*
 * Hosts one panel at a time in a zone layout of a title bar (icon, text, close button), an
 * optional toolbar and a white view area. The constructor registers the frame and its two bars as
 * local services of a locality, so panel code can look them up. ShowWindow swaps the hosted
 * control, keeps the title in step with the current panel's text and image, and shows the title
 * and view zones only while a panel is present. The toolbar zone follows the toolbar's item list
 * through ListChanged. Closing, by button or by Ctrl+W or Ctrl+F4, goes through a panel service,
 * looked up first in the locality and then in the application services.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

using System.Xml.Serialization;
using Elvezo.Collections;
using Elvezo.ComponentModel;
using Elvezo.Windows;
using Elvezo.Windows.Forms;
using Elvezo.Windows.Forms.Panels;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Windows;
using Ralnevio.Jacar.Locality;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// Represents the frame panel UI control.
	/// </summary>
	public class PanelFrame : Elvezo.Windows.Forms.LayoutPanel, IPanelFrame, Ralnevio.Jacar.Windows.ILayoutControl
	{
		private LayoutProvider lpMain;
		private GradientPanel pnlTitle;
		private LayoutBar barTitle;
		private StatusItem lblTitle;
		private ButtonItem btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private GradientPanel pnlToolbar;
		private LayoutBar barTools;

		private LocalityObject _locality;
		private Label lblImage;
		private StatusItem statusItem1;

		/// <summary>
		/// Stores current panel item.
		/// </summary>
		private IPanel _currentPanel;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public PanelFrame()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// InitializeComponent adds no items to barTools, so the first update hides the toolbar
			// zone; the handler then re-checks it on every later add, remove or item change.
			barTools.Items.ListChanged += new ListChangedEventHandler(ToolBarChanged);
			UpdateToolbarVisibility();

			// Hide the title and view zones until a panel is shown.
			FindZone("zTitle").Visible = false;
			FindZone("zWhite").Visible = false;

			// Create a Locality object for manage the form UI Windows.Forms Control as Services.
			_locality = WindowsApplication.LocalityService.CreateLocality(this);
			_locality.LocalServices.Add(new ServiceName(typeof(ILayoutControl)), this);
			// The two bars share the LayoutBar type, so each gets a name ("Toolbar", "WindowBar")
			// in its key so that lookups can tell them apart.
			_locality.LocalServices.Add(new ServiceName(typeof(LayoutBar), "Toolbar"), barTools);
			_locality.LocalServices.Add(new ServiceName(typeof(LayoutBar), "WindowBar"), barTitle);
			// The locality is handed to the application's locality service only after its local
			// services are filled in.
			WindowsApplication.LocalityService.AddLocality(_locality);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Only a running build whose signature contains "Beta" gets the red title gradient;
			// the designer, other builds and a program without a signature keep the designed
			// colours.
			string signature = this.DesignMode ? null : WindowsApplication.Signature;
			if(signature == null || signature.IndexOf("Beta") == -1)
				return;

			this.pnlTitle.ToColor = Color.Red;
		}

		private  IPanelService PanelService
		{
			get
			{
				// Get a IPanelService from the Locality where is this panel or the Applications Services otherwise.
				IPanelService service = (IPanelService) _locality.GetService(typeof(IPanelService));
				if(service == null)
					service = (IPanelService) Application.Services.GetService(typeof(IPanelService));
				
				return service;
			}
		}

		private void ToolBarChanged(object sender, ListChangedEventArgs e)
		{
			UpdateToolbarVisibility();
		}

		private void UpdateToolbarVisibility()
		{
			// If Items is null, the lifted comparison null > 0 is false. Example: three items that
			// are all hidden leave ret false and hide the zone, while one visible item shows it.
			bool ret = barTools.Items?.Count > 0;
			if(ret)
			{
				bool visible = false;
				foreach(LayoutItem item in barTools.Items)
				{
					if(item.Visible)
					{
						visible = true;
						break;
					}
				}

				if(!visible)
					ret = false;
			}
			
			FindZone("zToolbar").Visible = ret;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vistul controlului

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Elvezo.Windows.Forms.LayoutZone zViewPane = new Elvezo.Windows.Forms.LayoutZone();
			Elvezo.Windows.Forms.LayoutZone zTitle = new Elvezo.Windows.Forms.LayoutZone();
			Elvezo.Windows.Forms.LayoutZone zToolbar = new Elvezo.Windows.Forms.LayoutZone();
			Elvezo.Windows.Forms.LayoutZone zDark = new Elvezo.Windows.Forms.LayoutZone();
			Elvezo.Windows.Forms.LayoutZone zWhite = new Elvezo.Windows.Forms.LayoutZone();
			Elvezo.Windows.Forms.LayoutZone zView = new Elvezo.Windows.Forms.LayoutZone();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PanelFrame));
			this.lpMain = new Elvezo.Windows.Forms.LayoutProvider(this.components);
			this.pnlTitle = new Elvezo.Windows.Forms.Panels.GradientPanel();
			this.lblImage = new System.Windows.Forms.Label();
			this.barTitle = new Elvezo.Windows.Forms.LayoutBar();
			this.lblTitle = new Elvezo.Windows.Forms.StatusItem();
			this.btnClose = new Elvezo.Windows.Forms.ButtonItem();
			this.pnlToolbar = new Elvezo.Windows.Forms.Panels.GradientPanel();
			this.barTools = new Elvezo.Windows.Forms.LayoutBar();
			this.statusItem1 = new Elvezo.Windows.Forms.StatusItem();
			this.pnlTitle.SuspendLayout();
			this.pnlToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// zViewPane
			// 
			// Title, toolbar and view are stacked top to bottom (their Height is set): in
			// LayoutPanel a zone's LayoutStyle is the direction its child zones follow, and
			// Horizontal would put them side by side.
			zViewPane.LayoutStyle = Elvezo.Windows.Forms.LayoutStyle.Vertical;
			zViewPane.Name = "zViewPane";
			zViewPane.Sizable = false;
			zViewPane.Spring = true;
			// 
			// zTitle
			// 
			zTitle.BorderColor = System.Drawing.SystemColors.ControlDark;
			zTitle.Height = 24;
			zTitle.Name = "zTitle";
			zTitle.Sizable = false;
			// 
			// zToolbar
			// 
			zToolbar.Height = 24;
			zToolbar.Name = "zToolbar";
			zToolbar.Sizable = false;
			// 
			// zDark
			// 
			zDark.FillColor = System.Drawing.Color.DarkGray;
			zDark.Name = "zDark";
			zDark.Sizable = false;
			zDark.Spring = true;
			// 
			// zWhite
			// 
			zWhite.BorderColor = System.Drawing.SystemColors.ControlDark;
			zWhite.FillColor = System.Drawing.Color.White;
			zWhite.Name = "zWhite";
			zWhite.Padding = new Elvezo.Windows.Forms.IndentSize(5, 5, 5, 5);
			zWhite.Sizable = false;
			zWhite.Spring = true;
			// 
			// zView
			// 
			zView.FillColor = System.Drawing.Color.White;
			zView.Name = "zView";
			zView.Padding = new Elvezo.Windows.Forms.IndentSize(5, 5, 5, 5);
			zView.Sizable = false;
			zView.Spring = true;
			zWhite.Zones.AddRange(new Elvezo.Windows.Forms.LayoutZone[] {
																		  zView});
			zDark.Zones.AddRange(new Elvezo.Windows.Forms.LayoutZone[] {
																		 zWhite});
			zViewPane.Zones.AddRange(new Elvezo.Windows.Forms.LayoutZone[] {
																			 zTitle,
																			 zToolbar,
																			 zDark});
			this.lpMain.Zones.AddRange(new Elvezo.Windows.Forms.LayoutZone[] {
																			   zViewPane});
			// 
			// pnlTitle
			// 
			this.pnlTitle.BackColor = System.Drawing.Color.Transparent;
			this.pnlTitle.BorderSize = 0;
			this.pnlTitle.Controls.Add(this.lblImage);
			this.pnlTitle.Controls.Add(this.barTitle);
			this.pnlTitle.FromColor = System.Drawing.Color.MintCream;
			this.pnlTitle.Location = new System.Drawing.Point(1, 1);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(558, 22);
			this.pnlTitle.TabIndex = 0;
			this.pnlTitle.TabStop = true;
			this.pnlTitle.Tag = "pnlTitle";
			this.pnlTitle.ToColor = System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(215)), ((System.Byte)(210)));
			this.SetZone(this.pnlTitle, "zTitle");
			// 
			// lblImage
			// 
			this.lblImage.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblImage.Location = new System.Drawing.Point(2, 0);
			this.lblImage.Name = "lblImage";
			this.lblImage.Size = new System.Drawing.Size(22, 22);
			this.lblImage.TabIndex = 0;
			this.lblImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// barTitle
			// 
			this.barTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.barTitle.Border = Elvezo.Windows.Forms.BorderVisualStyle.Flat;
			this.barTitle.DisplayStyle = Elvezo.Windows.Forms.DisplayStyle.Image;
			this.barTitle.Items.AddRange(new Elvezo.Windows.Forms.LayoutItem[] {
																				 this.lblTitle,
																				 this.btnClose,
																				 this.statusItem1});
			this.barTitle.Location = new System.Drawing.Point(24, 0);
			this.barTitle.Margins = new Elvezo.Windows.Forms.IndentSize(2, 2, 2, 2);
			this.barTitle.Name = "barTitle";
			this.barTitle.Size = new System.Drawing.Size(536, 22);
			this.barTitle.TabIndex = 1;
			this.barTitle.TabStop = false;
			this.barTitle.VisualStyle = Elvezo.Windows.Forms.VisualStyle.Normal;
			// 
			// lblTitle
			// 
			this.lblTitle.DrawBorder = false;
			this.lblTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblTitle.ForeColor = System.Drawing.Color.Black;
			this.lblTitle.Text = "Item Title";
			this.lblTitle.Width = -1;
			// 
			// btnClose
			// 
			this.btnClose.Description = "Закрыть окно";
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
			this.btnClose.Text = "";
			this.btnClose.Click += new System.EventHandler(this.ClosePane);
			// 
			// pnlToolbar
			// 
			this.pnlToolbar.BorderSize = 0;
			this.pnlToolbar.Controls.Add(this.barTools);
			this.pnlToolbar.Location = new System.Drawing.Point(0, 24);
			this.pnlToolbar.Name = "pnlToolbar";
			this.pnlToolbar.Size = new System.Drawing.Size(560, 24);
			this.pnlToolbar.TabIndex = 5;
			this.pnlToolbar.ToColor = System.Drawing.Color.FromArgb(((System.Byte)(215)), ((System.Byte)(215)), ((System.Byte)(215)));
			this.SetZone(this.pnlToolbar, "zToolbar");
			// 
			// barTools
			// 
			this.barTools.BackColor = System.Drawing.Color.Transparent;
			this.barTools.Border = Elvezo.Windows.Forms.BorderVisualStyle.Flat;
			this.barTools.DisplayStyle = Elvezo.Windows.Forms.DisplayStyle.Image;
			this.barTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.barTools.Location = new System.Drawing.Point(0, 0);
			this.barTools.Margins = new Elvezo.Windows.Forms.IndentSize(2, 2, 2, 2);
			this.barTools.Name = "barTools";
			this.barTools.Size = new System.Drawing.Size(560, 24);
			this.barTools.TabIndex = 2;
			this.barTools.VisualStyle = Elvezo.Windows.Forms.VisualStyle.Professional;
			// 
			// statusItem1
			// 
			this.statusItem1.DrawBorder = false;
			this.statusItem1.ForeColor = System.Drawing.Color.Black;
			this.statusItem1.Text = "statusItem1";
			this.statusItem1.Width = 2;
			// 
			// PanelFrame
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.pnlToolbar);
			this.Controls.Add(this.pnlTitle);
			this.LayoutProvider = this.lpMain;
			this.Name = "PanelFrame";
			this.Size = new System.Drawing.Size(560, 408);
			this.pnlTitle.ResumeLayout(false);
			this.pnlToolbar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Implementation of IPanelFrame

		/// <summary>
		/// Forza la activacion del Panel.
		/// </summary>
		public void Activate()
		{
			// Activates the containing form, not the frame control itself.
			this.FindForm().Activate();
		}

		/// <summary>
		/// Shows a panel.
		/// </summary>
		/// <param name="panel">Panel to shown.</param>
		/// <returns>True if the Window was attached, false otherwise.</returns>
		public bool ShowWindow(IPanel panel)
		{
			this.SuspendLayout();
			Control newChild = null;
			try
			{
				// Paired with EndUpdate in the finally block, so the bar leaves update mode even
				// when showing fails.
				barTools.Items.BeginUpdate();

				if(_currentPanel != null)
				{
					// The outgoing panel's control is hidden and detached. Its handlers are
					// removed with new delegates, which compare equal to the ones added because
					// they have the same target and method.
					newChild = _currentPanel.GetControl();

					newChild.Visible = false;
					this.Controls.Remove(newChild);

					_currentPanel.TextChanged -= new EventHandler(WindowAdorementsChanged);
					_currentPanel.ImageChanged -= new EventHandler(WindowAdorementsChanged);
				}
			
				// Passing null clears the frame, which hides the title and view zones below.
				_currentPanel = panel;

				if(_currentPanel != null)
				{
					FindZone("zTitle").Visible = true;
					FindZone("zWhite").Visible = true;
				
					newChild = panel.GetControl();

					// The zone is assigned before Controls.Add, so the control is laid out into
					// zView and not into the default area.
					SetZone(newChild, "zView");

					newChild.Visible = true;
					this.Controls.Add(newChild);

					// OnAttach runs only after the control is in the frame's Controls collection.
					if(newChild is IAttachableControl)
					{
						IAttachableControl attachable = newChild as IAttachableControl;
						attachable.OnAttach();
					}

					btnClose.Visible = newChild != null;
					lblTitle.Text = _currentPanel.Text;
					lblImage.Image = _currentPanel.SmallImage;
					newChild.Focus();

					// Subscribed last; the catch block unhooks these handlers too, in case a
					// failure occurs after this point.
					_currentPanel.TextChanged += new EventHandler(WindowAdorementsChanged);
					_currentPanel.ImageChanged += new EventHandler(WindowAdorementsChanged);
				}
				else
				{
					FindZone("zTitle").Visible = false;
					FindZone("zWhite").Visible = false;
				}

			}
			catch(Exception)
			{
				// Any failure while showing leaves the frame blank rather than half built; the
				// method then reports false.
				if(newChild != null)
				{
					newChild.Visible = false;
					this.Controls.Remove(newChild);
				}
				if(_currentPanel != null)
				{
					_currentPanel.TextChanged -= new EventHandler(WindowAdorementsChanged);
					_currentPanel.ImageChanged -= new EventHandler(WindowAdorementsChanged);
					_currentPanel = null;
				}
				newChild = null;
				FindZone("zTitle").Visible = false;
				FindZone("zWhite").Visible = false;
				return false;
			}
			finally
			{
				barTools.Items.EndUpdate();

				this.ResumeLayout();
			}
			return true;
		}

		private void WindowAdorementsChanged(object sender, EventArgs e)
		{
			// Runs only for the current panel, because ShowWindow unhooks each panel it replaces.
			lblTitle.Text = _currentPanel.Text;
			lblImage.Image = _currentPanel.SmallImage;
		}

		#endregion

		/// <summary>
		/// Call by .NET for process the keayboard messages.
		/// </summary>
		/// <param name="msg">Windows.Forms object message.</param>
		/// <param name="keyData">Key data.</param>
		///<returns>True if message was processed.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Check Ctrl-W and Ctrl-F4
			if(keyData == (Keys.W | Keys.Control)
				|| keyData == (Keys.F4 | Keys.Control))
			{
				// The shortcut is consumed even when no panel is shown, so Ctrl+W and Ctrl+F4
				// never pass on to the base handling from inside this frame.
				if(_currentPanel != null)
					PanelService.Close(_currentPanel);
			
				return true;
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		private void ClosePane(object sender, EventArgs e)
		{
			PanelService.Close(_currentPanel);
		}

		#region ILayoutControl Implementation

		/// <summary>
		/// These explicit implementations expose the base layout calls through ILayoutControl. The
		/// constructor registers that interface as a local service, so code that holds only the
		/// service can batch layout changes.
		/// </summary>
		void Ralnevio.Jacar.Windows.ILayoutControl.SuspendLayout()
		{
			base.SuspendLayout();
		}

		void Ralnevio.Jacar.Windows.ILayoutControl.ResumeLayout()
		{
			base.ResumeLayout();
		}

		void Ralnevio.Jacar.Windows.ILayoutControl.PerformLayout()
		{
			base.PerformLayout();
		}

		#endregion
	}
}
