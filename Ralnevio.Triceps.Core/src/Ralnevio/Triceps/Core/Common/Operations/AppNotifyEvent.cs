/*
 * Event arguments carrying an AppNotifyEventType, fixed at construction; the enum lists a custom
 * value and main-form loaded and closing notices.
 */
using System;

namespace Ralnevio.Triceps.Core.Common.Operations
{
    public class AppNotifyEvent : EventArgs
    {
        public AppNotifyEventType NotifyEventType { get; private set; }

        public AppNotifyEvent(AppNotifyEventType notifyEventType)
        {
            NotifyEventType = notifyEventType;
        }
    }

    public enum AppNotifyEventType
    {
        Custom = 0,
        MainFormLoaded,
        MainFormClosing,
    }
}
