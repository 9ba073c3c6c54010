using System;

namespace Elvezo.Platform.Windows {
	/// <summary>Hit-test codes of a point in a window.</summary>
	[Serializable]
	public enum HitTestCode : int {
		/// <summary>
		/// Error and Transparent are negative, so the int base must stay; read as unsigned, they
		/// become large positive numbers.
		/// </summary>
		Error				   = -2,/// Indicates that process the point at the cursor does not  
											 /// identify a window. The system generates a beep.
		Transparent		  = -1,/// Indicates that process the point below the cursor is  
											 /// part of another process. Windows NT 4.0 and later: If  
											 /// a window is currently capturing the mouse, send the  
											 /// message to that window.
		Nowhere				= 0,/// Point is on the screen background or on a dividing line 
											 /// between windows.
		ClientArea			 = 1,/// Indicates that process is in the client area 
											 /// of a window.
		Caption				= 2,/// Point is in the title bar of a window.
		SystemMenu		   = 3,/// Point is in the window menu or in a dialog box control menu.
		SizeBox				= 4,/// Point is in the size box of a window.
		Menu				   = 5,/// Point is in a menu.
		HorizontalScrollBar	= 6,/// Point is in a horizontal scroll bar. 
		VerticalScrollBar	  = 7,/// Point is in the vertical scroll bar. 
		MinimizeButton		 = 8,/// Point is in a minimize button.
		MaximizeButton		 = 9,/// Point is in a maximize button.
		/// <summary>
		/// Codes 10 through 17 are the four sizing edges and four corners of a resizable frame.
		/// </summary>
		LeftBorder			= 10,/// Point is in the left border of a window with a size border.
		RightBorder		   = 11,/// Point is in the right border of a window with a size border.
		TopBorder			 = 12,/// Point is in the upper-horizontal border of a window.
		TopLeftCorner		 = 13,/// Point is in the upper-left corner of a window border.
		TopRightCorner		= 14,/// Point is in the upper-right corner of a window border.
		BottomBorder		  = 15,/// Point is in the lower-horizontal border of a window.
		BottomLeftCorner	  = 16,/// Point is in the lower-left corner of a window border.
		BottomRightCorner	 = 17,/// Point is in the lower-right corner of a window border.
		NonsizableBorder	  = 18,/// Point is in the border of a window that does not have a sizing border.
		Object				  = 19,/// Windows 2000/XP: Point is within an object, 
											 /// such as a toolbar, acting as a sizing border.
		CloseButton			 = 20,/// Windows XP: Point is in a close button.
		/// <summary>
		/// Codes run without gaps from -2 to 21, so a range test against Error and HelpButton
		/// covers every member.
		/// </summary>
		HelpButton			 = 21 /// Windows XP: Point is in a help button.
	}
}
