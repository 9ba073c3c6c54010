/*
 * Button state bits; BST_UNCHECKED is zero, so it means that no bit is set.
 */
using System;

namespace Elvezo.Platform.Windows {
	[Flags]
	public enum ButtonStates {
		BST_UNCHECKED		= 0x00,
		BST_CHECKED		  = 0x01,
		BST_INDETERMINATE	= 0x02,
		BST_PUSHED		   = 0x04,
		BST_FOCUS			= 0x08
	}
}
