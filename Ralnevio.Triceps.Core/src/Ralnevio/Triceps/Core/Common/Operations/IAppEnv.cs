/*
 * Groups the application's tracer, event notifier, error reporter and UI invoker behind one
 * interface.
 */
using Ralnevio.Interfaces.TracerInterfaces;

namespace Ralnevio.Triceps.Core.Common.Operations
{
	public interface IAppEnv
	{
        ITracerService Traicer { get; }
        IAppEventsNotify AppEventsNotify { get; }
        IAppError AppError { get; }
        IAppInvoke AppInvoke { get; }
    }
}
