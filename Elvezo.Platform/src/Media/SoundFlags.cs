/*
 * Sound flags; Synchronous is zero, and NameIsPredefinedId and NameIsResource also carry the
 * NameIsSystemName and MemoryFile bits.
 */
using System;

namespace Elvezo.Platform.Media {
	[Flags]
	public enum SoundFlags {
		Synchronous	= 0x0000, 
		Asynchronous   = 0x0001, 
		NoDefault	  = 0x0002, 
		MemoryFile	 = 0x0004, 
		Loop		   = 0x0008, 
		NoStop		 = 0x0010,
		NoWait		 = 0x00002000, 
		NameIsSystemName = 0x00010000,
		NameIsPredefinedId = 0x00110000,
		NameIsFile = 0x00020000, 
		NameIsResource = 0x00040004
	}
}
