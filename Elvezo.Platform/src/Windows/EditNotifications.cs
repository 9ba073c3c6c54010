/*
 * Edit control notifications on a uint base, compared by equality; several of them share a high
 * byte.
 */
namespace Elvezo.Platform.Windows {
	public enum EditNotifications : uint {
		EN_SETFOCUS		 = 0x0100,
		EN_KILLFOCUS		= 0x0200,
		EN_CHANGE		   = 0x0300,
		EN_UPDATE		   = 0x0400,
		EN_ERRSPACE		 = 0x0500,
		EN_MAXTEXT		  = 0x0501,
		EN_HSCROLL		  = 0x0601,
		EN_VSCROLL		  = 0x0602
	}
}
