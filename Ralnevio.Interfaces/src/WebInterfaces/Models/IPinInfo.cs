/*
 * Links a PIN to a device type and class, a ConnectedToTypes scope, and site, user, device and
 * connection Guids; Pin and ProcessorId are strings.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
    public interface IPinInfo
    {
        string Pin { get; set; }

        DeviceTypes DeviceType { get; set; }

        ConnectedToTypes ConnectedTo { get; set; }

        Guid SiteId { get; set; }

        Guid TricepsUserId { get; set; }

        string ProcessorId { get; set; }

        Guid UserId { get; set; }

        Guid DeviceId { get; set; }

        DriverClasses DeviceClass { get; set; }

        Guid ConnectionId { get; set; }

        string UserDeviceName { get; set; }
    }
}
