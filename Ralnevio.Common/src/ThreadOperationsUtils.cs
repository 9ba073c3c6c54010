/*
 * Moves work onto UI threads. RunInMainThread queues an action on the WPF application dispatcher,
 * or runs it at once on the calling thread when no WPF Application exists. BeginInvoke posts an
 * action to a WinForms control's message loop; if the control's handle isn't created yet, it waits
 * for the handle on a pool task.
 */
using Ralnevio.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Ralnevio.Utils.Common
{
    public class ThreadOperationsUtils
    {
        public static void RunInMainThread(Action act, DispatcherPriority priority = DispatcherPriority.SystemIdle)
        {
            if (System.Windows.Application.Current != null)
            {
                // This returns before act runs; at the default SystemIdle priority the action
                // waits until busier dispatcher work is done.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(act, priority);
            }
            else
            {
                act();
            }
        }

        public static void BeginInvoke(IDisposableControl parentControl, Action act, int waitingTimeout = 10000)
        {
            var control = parentControl as Control;
            if (control == null || parentControl.IsDisposing) return;
            if (!control.IsHandleCreated)
            {
                if (waitingTimeout == 0)
                {
                    return;
                }
                Task.Run(async() =>
                {
                    var elapsed = 0;
                    // Polls every 10 ms and counts delay steps, not wall time, so the default
                    // 10000 allows about 1000 polls; on timeout or disposal the action is dropped
                    // silently.
                    while (!control.IsHandleCreated && elapsed < waitingTimeout && !parentControl.IsDisposing)
                    {
                        await Task.Delay(10);
                        elapsed += 10;
                    }
                    if (elapsed < waitingTimeout && !parentControl.IsDisposing)
                    {
                        control.BeginInvoke(new MethodInvoker(act));
                    }
                });
            }
            else
                control.BeginInvoke(new MethodInvoker(act));
        }
    }
}
