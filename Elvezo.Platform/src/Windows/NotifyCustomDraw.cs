using System;

namespace Elvezo.Platform.Windows {
	/// <summary>
	/// hdr must stay first, so that a notification pointer can be read either as the header or as
	/// this whole struct.
	/// </summary>
	public struct NotifyCustomDraw
	{
		/// <summary>Contains information about this notification message.</summary>
		public NotifyMessage hdr;
		/// <summary>Current drawing stage.</summary>
		public CustomDrawStage dwDrawStage;
		/// <summary>Handle to device context to paint on.</summary>
		public IntPtr hdc;
		/// <summary>Details of area to be painted.</summary>
		public WindowsRect rc;
		/// <summary>Item-specific value or zero.</summary>
		public int dwItemSpec { get { return unchecked((int)dwItemSpecValue.ToInt64()); } set { dwItemSpecValue = (IntPtr)value; } }
		private IntPtr dwItemSpecValue;
		/// <summary>Item-specific states.</summary>
		public CustomDrawItemState uItemState;
		/// <summary>Item-specific value or zero.</summary>
		public int lItemlParam { get { return unchecked((int)lItemlParamValue.ToInt64()); } set { lItemlParamValue = (IntPtr)value; } }
		private IntPtr lItemlParamValue;
	}
}
