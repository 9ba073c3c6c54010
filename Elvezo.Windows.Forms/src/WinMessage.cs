namespace Elvezo.Core
{
    /// <summary>
    /// Window message numbers (Message.Msg).
    /// </summary>
    public enum WinMessage
    {
        WM_KEYDOWN = 0x0100,
    }
}
