/*
 * Win32 tree view control message codes, each taken as an offset above Base, e.g. SetImageList is
 * Base plus 9.
 */
using System;

namespace Elvezo.Platform.Windows.TreeView
{
    [Serializable]
    public enum TreeViewCommands : int
    {
		Base = 0x1100,
		SetImageList = 0x1109,
		SetItem = 0x113f,
		GetItem = 0x113e
	}
}
