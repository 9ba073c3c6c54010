using System;

namespace Elvezo.Platform.Pipes
{
    /// <summary>
    /// Arguments of the RequestEventHandler event.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
    }
}
