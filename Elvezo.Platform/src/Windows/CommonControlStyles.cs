/*
 * Common control style bits; CCS_BOTTOM, which is 3, already includes the CCS_TOP and CCS_NOMOVEY
 * bits.
 */
using System;

namespace Elvezo.Platform.Windows {
	[Flags]
	public enum CommonControlStyles {
		CCS_TOP				 = 0x00000001, 
		CCS_NOMOVEY			 = 0x00000002, 
		CCS_BOTTOM			  = 0x00000003, 
		CCS_NORESIZE			= 0x00000004, 
		CCS_NOPARENTALIGN	   = 0x00000008, 
		CCS_ADJUSTABLE		  = 0x00000020, 
		CCS_NODIVIDER		   = 0x00000040, 
		CCS_VERT				= 0x00000080, 
		/// <summary>
		/// The vertical variants OR in CCS_VERT: CCS_LEFT is 0x81, CCS_RIGHT 0x83 and CCS_NOMOVEX
		/// 0x82.
		/// </summary>
		CCS_LEFT			= (CCS_VERT | CCS_TOP), 
		CCS_RIGHT		= (CCS_VERT | CCS_BOTTOM), 
		CCS_NOMOVEX		  = (CCS_VERT | CCS_NOMOVEY) 
	}

}
