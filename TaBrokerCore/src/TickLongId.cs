/*
 * Hands out strictly increasing 64-bit IDs derived from the local clock, with a reader-writer lock
 * guarding the last issued value. NextId takes the writer lock, and LastId the reader lock.
 */
using System;
using System.Threading;
using TaCommon.Operations;

namespace TaBrokerCore
{
    public class TickLongId : ILongId
    {
        private const int LockTimeoutMlSec = 1000;
        private readonly ReaderWriterLock _rwLock;
        private ulong _lastId;

        public TickLongId()
        {
            _rwLock = new ReaderWriterLock();
            _lastId = 0;
        }
        public ulong LastId()
        {
            try
            {
                _rwLock.AcquireReaderLock(LockTimeoutMlSec);
                return _lastId;
            }
            finally
            {
                try { _rwLock.ReleaseReaderLock(); }
                catch { }
            }
        }
        public ulong NextId()
        {
            try
            {
                // If the lock isn't obtained within 1000 ms, Acquire throws. The release in
                // finally then fails as well and its empty catch absorbs that, so the timeout
                // exception reaches the caller.
                _rwLock.AcquireWriterLock(LockTimeoutMlSec);
                // Shifting by 8 leaves the low byte free; if the clock stalls or goes back, the
                // check below bumps past the last ID.
                var nextId = (ulong)DateTime.Now.Ticks << 8;
                // For example, two calls within one tick T return T<<8 and then (T<<8)+1.
                if (nextId <= _lastId) nextId = _lastId + 1;
                _lastId = nextId;
                return _lastId;
            }
            finally
            {
                try { _rwLock.ReleaseWriterLock(); }
                catch { }
            }
        }
    }
}
