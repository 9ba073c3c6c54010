using System;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Raised by WizardPanel when Back, Next or Skip is pressed, before the panel shows the other
    /// page.
    /// </summary>
    public class ChangePageEventArgs : EventArgs
    {
    }

    public delegate void ChangePageEventHandler(object sender, ChangePageEventArgs e);
}
