/*
 * Singleton runtime service that runs callbacks at scheduled times on a background "Scheduler"
 * thread. AddJob inserts jobs into a list kept sorted by time. The worker checks the head of that
 * list and starts due handlers asynchronously. StartService must run before AddJob or RemoveJob,
 * because it creates the queue they lock on. StopService signals the worker and waits for it to
 * finish.
 */
using System;
using System.Collections;
using System.Threading;
using Elvezo.ComponentModel;
using Elvezo.Threading;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Schedule
{
    [Service(typeof(ScheduleService), "ScheduleService")]
    [Service(typeof(ServiceModel.IRuntimeService), "ScheduleService.Runtime")]
    [ServiceFactory(typeof(SingletonServiceFactory), false)]
    public class ScheduleService : RuntimeServiceBase
    {
        public class JobItem
        {
            public int Id;
            public DateTime Time;
            public ScheduledJobCallback Handler;
            public object[] Parameters;
            public string ThreadName;
        }

        // Поля
        private int _lastId = 1;
        /// <summary>
        /// Sorted by ascending Time, and also the lock object shared by AddJob, RemoveJob and
        /// Worker.
        /// </summary>
        private ArrayList _jobQueue;
        private ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private ThreadEx _workingThread;

        // Свойства
        public ArrayList JobQuere
        {
            get { return _jobQueue; }
        }

        protected override void StartService(IProgress progress)
        {
            _jobQueue = new ArrayList();

            _workingThread = new ThreadEx("Scheduler", new ThreadStart(Worker));
            _workingThread.IsBackground = true;
            _workingThread.Priority = ThreadPriority.BelowNormal;
            _workingThread.Start();
        }

        protected override void StopService(IProgress progress)
        {
            _stopEvent.Set();
            _workingThread.Join();
        }

        public int AddJob(string jobName, DateTime time, ScheduledJobCallback handler, params object[] parameters)
        {
            lock (_jobQueue)
            {
                int i;
                // The search stops at the first job strictly later than the new time, so jobs with
                // equal times run in the order they were added. For times 10:00, 10:05, 10:05,
                // 10:10, a new 10:05 job gets i = 3.
                for (i = 0; i < _jobQueue.Count; i++)
                    if (((JobItem)_jobQueue[i]).Time > time)
                        break;

                var item = new JobItem();
                item.Time = time;
                item.Handler = handler;
                item.ThreadName = jobName;
                // Ids start at 1 and are assigned inside the lock, so each id is unique among the
                // jobs added.
                item.Id = _lastId++;
                item.Parameters = parameters;

                _jobQueue.Insert(i, item);
                return item.Id;
            }
        }

        public void RemoveJob(int jobId)
        {
            lock (_jobQueue)
            {
                // An unknown id, or a job the worker has already dequeued, leaves the queue
                // unchanged.
                for (int i = 0; i < _jobQueue.Count; i++)
                    if (((JobItem)_jobQueue[i]).Id == jobId)
                    {
                        _jobQueue.RemoveAt(i);
                        break;
                    }
            }
        }

        private void Worker()
        {
            int timeout = 300;

            // WaitOne returns true once the stop event is set, which ends the loop. Otherwise it
            // waits up to timeout milliseconds before checking the queue again.
            while (!_stopEvent.WaitOne(timeout, false))
            {
                lock (_jobQueue)
                {
                    if (_jobQueue.Count == 0)
                    {
                        timeout = 300;
                        continue;
                    }

                    JobItem item = (JobItem)_jobQueue[0];
                    // The job time is compared with local DateTime.Now, so times passed to AddJob
                    // are treated as local time.
                    if (item.Time > DateTime.Now)
                    {
                        timeout = 300;
                        continue;
                    }

                    _jobQueue.RemoveAt(0);
                    // BeginInvoke runs the handler asynchronously, so a slow handler does not hold
                    // the lock or block later jobs. The callback and state are null, so nothing
                    // observes the handler's completion.
                    item.Handler.BeginInvoke(this, new ScheduledJobEventArgs(item.Id, item.Parameters),
                                             null, null);
                    // A zero timeout makes the next iteration check the queue at once, so several
                    // due jobs are dispatched back to back.
                    timeout = 0;
                }
            }
        }
    }
}
