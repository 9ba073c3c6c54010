/*
 * Handler signatures for the PictureListView events, each with its own argument type: EventArgs,
 * ItemCheckEventArgs, ToolTipEventArgs and LoadImageEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    public delegate void PictureListViewSelectedIndexChangedHandler(object sender, EventArgs e);

    public delegate void PictureListViewItemCheckHandler(object sender, ItemCheckEventArgs e);

    public delegate void PictureListViewToolTipHandler(object sender, ToolTipEventArgs e);

    public delegate void PictureListViewLoadImageHandler(object sender, LoadImageEventArgs e);
}
