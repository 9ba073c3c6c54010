/*
 * Callback signature for request events, following the sender-plus-event-args pattern.
 */
namespace Elvezo.Platform.Pipes
{
    public delegate void RequestEventHandler(object sender, RequestEventArgs e);
}
