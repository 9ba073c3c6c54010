/*
 * Button notification codes, consecutive from zero to seven and compared by equality.
 */
namespace Elvezo.Platform.Windows {
	public enum ButtonNotifications {
		BN_CLICKED		  = 0,
		BN_PAINT			= 1,
		BN_HILITE		   = 2,
		BN_UNHILITE		 = 3,
		BN_DISABLE		  = 4,
		BN_DOUBLECLICKED	= 5,
		BN_SETFOCUS		 = 6,
		BN_KILLFOCUS		= 7
	}
}
