using System;

namespace Elvezo.Platform.Windows.TreeView
{
    /// <summary>
    /// Information mask flags for node in a tree view.
    /// </summary>
    [Flags]
    [Serializable]
    public enum TreeViewInformationMask : int
    {
		State = 0x8,
		Handle = 0x0010,
		/// <summary>
		/// StateImageMask covers bits 12 to 15, where a node's state image index is kept.
		/// </summary>
		StateImageMask = 0xF000
	}
}
