using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary> 
	/// Стартовая страница мастера.
	/// </summary>
	[ToolboxItem( false )]
	public partial class WizardPageWelcome : WizardPage
	{
		#region Public
		/// <summary>
		/// Конструктор.
		/// </summary>
		public WizardPageWelcome()
		{
			InitializeComponent();

			// Seed the page properties from the designer texts so the host sees the same title and
			// description the labels start with.
			Text = lbTitle.Text;
			Description = lbDescription.Text;
			// The page draws its own side banner and large title, so the shared header is turned
			// off.
			ShowHeader = false;

			// Set after InitializeComponent so the page fills whatever host area it is placed in.
			Dock = DockStyle.Fill;
		}
		#endregion Public

		#region CheckBoxText
		/// <summary>
		/// Событие, возникающее при изменении состояния свойства CheckBoxText.
		/// </summary>
		public event EventHandler CheckBoxTextChanged;

		/// <summary> 
		/// Текст для check box
		/// </summary>
		[Browsable( true )]
		[Category( "Wizard Page" )]
		[Description( "Check box text" )]
		[System.ComponentModel.DefaultValue( "Больше не показывать эту страницу" )]
		public string CheckBoxText
		{
			get { return checkBox.Text; }
			set
			{
				// An unchanged text returns early, so CheckBoxTextChanged fires only on a real
				// change.
				if( value == checkBox.Text ) return;

				checkBox.Text = value;

				OnCheckBoxTextChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Заносит в object значение CheckBoxText
		/// </summary>
		protected virtual void OnCheckBoxTextChanged( EventArgs e )
		{
			checkBox.Text = CheckBoxText;

			if( CheckBoxTextChanged != null )
				CheckBoxTextChanged( this, e );
		}
		#endregion CheckBoxText

		#region ShowCheckBox
		/// <summary>
		/// Событие, возникающее при изменении состояния свойства ShowCheckBox.
		/// </summary>
		public event EventHandler ShowCheckBoxChanged;

		/// <summary> 
		/// Отображать check box?
		/// </summary>
		[Browsable( true )]
		[Category( "Wizard Page" )]
		[Description( "Показывать check box ?" )]
		[System.ComponentModel.DefaultValue( true )]
		public bool ShowCheckBox
		{
			get { return _showCheckBox; }
			set
			{
				if( value == _showCheckBox ) return;

				_showCheckBox = value;

				OnShowCheckBoxChanged( EventArgs.Empty );
			}
		}
		/// <summary>
		/// A separate field holds the wanted state because checkBox.Visible reads false while the
		/// page or any parent is hidden, so it cannot report the setting before the page is shown.
		/// </summary>
		bool _showCheckBox = true;

		/// <summary>
		/// Заносит в object значение ShowCheckBox
		/// </summary>
		protected virtual void OnShowCheckBoxChanged( EventArgs e )
		{
			checkBox.Visible = ShowCheckBox;

			if( ShowCheckBoxChanged != null )
				ShowCheckBoxChanged( this, e );
		}
		#endregion ShowCheckBox

		#region CheckBoxChecked
		/// <summary>
		/// Событие, возникающее при изменении состояния свойства CheckBoxChecked.
		/// </summary>
		public event EventHandler CheckBoxCheckedChanged;

		/// <summary> 
		/// Состояние check box
		/// </summary>
		[Browsable( true )]
		[Category( "Wizard Page" )]
		[Description( "Состояние кнопки check box" )]
		[System.ComponentModel.DefaultValue( false )]
		public bool CheckBoxChecked
		{
			get { return checkBox.Checked; }
			set
			{
				if( value == checkBox.Checked )
					return;

				checkBox.Checked = value;
				OnCheckBoxCheckedChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Заносит в object значение CheckBoxChecked
		/// </summary>
		protected virtual void OnCheckBoxCheckedChanged( EventArgs e )
		{
			if( CheckBoxCheckedChanged != null )
				CheckBoxCheckedChanged( this, e );
		}
		#endregion CheckBoxChecked

		#region ShowIcon
		/// <summary>
		/// Событие, возникающее при изменении состояния свойства ShowIcon.
		/// </summary>
		[Category( "Wizard Page" )]
		private event EventHandler ShowIconChanged;

		private bool _showIcon = true;

		/// <summary>
		/// Показывать иконку ?
		/// </summary>
		[Browsable( true )]
		[Category( "Wizard Page" )]
		[Description( "Показывать иконку ?" )]
		[System.ComponentModel.DefaultValue( true )]
		public bool ShowIcon
		{
			// Control.Visible reads false while the page is hidden, so this reports false until
			// the page is on screen even if the icon is enabled.
			get { return imgIcon.Visible; }

			set
			{
				// Compared with the last value set, not imgIcon.Visible: that reads false while the
				// page is not shown, so hiding the icon before the page appeared was ignored.
				if( value == _showIcon )
					return;

				_showIcon = value;
				imgIcon.Visible = value;
			
				OnShowIconChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Заносит в object значение ShowIcon
		/// </summary>
		protected virtual void OnShowIconChanged( EventArgs eventArgs )
		{
			if( ShowIconChanged != null )
				ShowIconChanged( this, eventArgs );
		}
		#endregion ShowIcon

		#region EventHandler
		protected override void OnHeaderImageChanged( EventArgs eventArgs )
		{
			base.OnHeaderImageChanged( eventArgs );
			// Mirror the stored image into the side banner after the base class has handled the
			// change.
			imgHeader.Image = HeaderImage;
		}

		protected override void OnIconImageChanged( EventArgs eventArgs )
		{
			base.OnIconImageChanged( eventArgs );
			imgIcon.Image = IconImage;
		}

		protected override void OnDescriptionChanged( EventArgs eventArgs )
		{
			base.OnDescriptionChanged( eventArgs );
			lbDescription.Text = Description;
		}

		protected override void OnTitleChanged( EventArgs e )
		{
			base.OnTitleChanged( e );
			lbTitle.Text = Title;
		}

		private void checkBox_CheckedChanged( object sender, EventArgs e )
		{
			// Forwards clicks on the box to the page's own CheckBoxCheckedChanged event.
			OnCheckBoxCheckedChanged( e );
		}
		#endregion EventHandler
	}
}
