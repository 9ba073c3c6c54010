/*
 * Selects the normal or the state image list of a tree view control when setting one.
 */
using System;

namespace Elvezo.Platform.Windows.TreeView
{
    [Serializable]
    public enum TreeViewImageList : int
    {
		Normal = 0,
		State = 2
	}
}
