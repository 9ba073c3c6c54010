using System;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Combo box used as a cell editor. CheckHitControl tells the grid's edit loop which windows
    /// belong to the combo, so clicks in its edit part or open list do not end the edit.
    /// </summary>
    public class CustomCombo : ComboBox
    {
        /// <summary>
        /// True if the window is the combo, one of its child windows, or, while the list is dropped
        /// down, a window no control of the application owns (the native list window).
        /// </summary>
        public bool CheckHitControl(IntPtr handle)
        {
            if (handle == IntPtr.Zero || !IsHandleCreated) return false;
            if (handle == Handle) return true;

            Control owner = Control.FromChildHandle(handle);
            for (Control control = owner; control != null; control = control.Parent)
            {
                if (control == this) return true;
            }
            return DroppedDown && owner == null;
        }
    }
}
