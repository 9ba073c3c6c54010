/*
 * Declares the device-side contract for the device id, name and phone number, for closing the app
 * and for a notification event, plus the delegate it uses and an EntityUpdateTypes enum.
 */
using System.ComponentModel;

namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IDeviceService
    {
        string DeviceId { get; }
        string GetDeviceName();
        string GetPhoneNumber();
       
        event NotificationEventHandler NotificationReceived;
        void CloseApp();
    }


    /// <summary>
    /// HandledEventArgs carries a Handled flag that a subscriber can set.
    /// </summary>
    public delegate void NotificationEventHandler(object sender, HandledEventArgs args);

    public enum EntityUpdateTypes
    {
        Update, Remove
    }
}
