/*
 * Region combine modes; only And is fixed, so Or is 2, Xor 3, Diff 4 and Copy 5.
 */
using System;

namespace Elvezo.Platform.Gdi {
	[Serializable]
	public enum CombineFlags
	{
		And    = 0x01,
		Or,
		Xor,
		Diff,
		Copy
	}
}
