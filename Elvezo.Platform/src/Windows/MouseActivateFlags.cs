using System;

namespace Elvezo.Platform.Windows {
	/// <summary>Return values of <see cref="WindowsConsts.WmMouseActivate"/> message.</summary>
	[Serializable]
	public enum MouseActivateFlags {
		/// <summary>
		/// The window procedure returns one of these in answer to the mouse-activate message; the
		/// values run from 1 to 4 and none is zero.
		/// </summary>
		Activate		  = 1, /// Indicates that process should activate the window and allow 
							   /// the mouse message to be processed. Of course, 
							   /// window is not activated when it has 
							   /// <see cref="CommonMessages.WmNoActivate"/> set 
							   /// in the create window struct.
		ActivateAndEat	= 2, /// Indicates that process should activate the 
							   /// window and not allow the mouse message to be processed.
		NoActivate		= 3, /// Indicates that process should not activate the window and 
							   /// should allow the mouse message to be processed.
		NoActivateAndEat  = 4  /// Indicates that process should not activate the window  
							   /// and should not allow the mouse message to be processed.
	}
}
