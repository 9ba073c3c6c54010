/*
 * Contract for raising application-wide AppNotifyEvent notices and subscribing to them through
 * AppEventHandler.
 */
using System;

namespace Ralnevio.Triceps.Core.Common.Operations
{
    public interface IAppEventsNotify
    {
        void RaiseEvent(object sender, AppNotifyEvent appNotifyEvent);
        event EventHandler<AppNotifyEvent> AppEventHandler;
    }
}
