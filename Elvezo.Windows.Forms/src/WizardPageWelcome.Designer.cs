namespace Elvezo.Windows.Forms
{
	partial class WizardPageWelcome
	{
		/// <summary> 
		/// Необходимая переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Код компонента

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.imgIcon = new System.Windows.Forms.PictureBox();
			this.imgHeader = new System.Windows.Forms.PictureBox();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.lbDescription = new System.Windows.Forms.Label();
			this.lblHint = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.imgIcon.BackColor = System.Drawing.Color.Transparent;
			this.imgIcon.Location = new System.Drawing.Point(120, 16);
			this.imgIcon.Name = "imgIcon";
			this.imgIcon.Size = new System.Drawing.Size(50, 50);
			this.imgIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.imgIcon.TabIndex = 22;
			this.imgIcon.TabStop = false;
			this.imgHeader.Dock = System.Windows.Forms.DockStyle.Left;
			this.imgHeader.Location = new System.Drawing.Point(0, 0);
			this.imgHeader.Name = "imgHeader";
			this.imgHeader.Size = new System.Drawing.Size(184, 480);
			this.imgHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgHeader.TabIndex = 21;
			this.imgHeader.TabStop = false;
			this.checkBox.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.checkBox.BackColor = System.Drawing.Color.Transparent;
			this.checkBox.Location = new System.Drawing.Point(209, 456);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(558, 16);
			this.checkBox.TabIndex = 20;
			this.checkBox.Text = "&Не показывать больше эту страницу";
			this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			this.lbDescription.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lbDescription.BackColor = System.Drawing.Color.Transparent;
			this.lbDescription.Location = new System.Drawing.Point(209, 88);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Size = new System.Drawing.Size(558, 340);
			this.lbDescription.TabIndex = 17;
			this.lbDescription.Text = "Данный мастер поможет вам ...";
			this.lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblHint.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lblHint.BackColor = System.Drawing.Color.Transparent;
			this.lblHint.Location = new System.Drawing.Point(209, 432);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(558, 16);
			this.lblHint.TabIndex = 19;
			this.lblHint.Text = "Для продолжения, нажмите \"Далее\"";
			this.lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbTitle.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lbTitle.BackColor = System.Drawing.Color.Transparent;
			this.lbTitle.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lbTitle.Location = new System.Drawing.Point(209, 16);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(558, 64);
			this.lbTitle.TabIndex = 16;
			this.lbTitle.Text = "Добро пожаловать в мастер по ...";
			this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.imgIcon);
			this.Controls.Add(this.imgHeader);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.lbDescription);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.lbTitle);
			this.Name = "WizardPageWelcome";
			this.Size = new System.Drawing.Size(776, 480);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.PictureBox imgHeader;

		#endregion

		private System.Windows.Forms.Label lbDescription;
		private System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.PictureBox imgIcon;
		private System.Windows.Forms.CheckBox checkBox;
	}
}
