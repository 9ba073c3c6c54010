/*
 * Statistics for one replication session between a subscriber and a distributor. Each instance
 * gets a fresh Guid and holds lock times, sizes, informational strings and the last exception.
 * Exception details come either from an ExceptionResponce, keeping its timestamp, or from a local
 * Exception stamped with the current time.
 */
using System;
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core.Statistics
{
    public class SiteReplicationSessionInfo
    {
        string _subscriber;
        string _distributor;

        Guid _uuid;

        TimeSpan _subscriberLockTime;
        TimeSpan _distributorLockTime;

        int _totalSize = 0;
        int _packageSize;

        ArrayList _packageInfo;
		PackageSourceType _packageType;

		/// <summary>
		/// Bound for TotalSize; larger assignments reset the total to 0.
		/// </summary>
		static int _maxSize=104857600;

        DateTime _exceptionDateTime;
        string _exceptionType;
        string _exceptionMessage;
        string _exceptionStack;


        public SiteReplicationSessionInfo(string subscriber, string distributor, PackageSourceType packageType)
        {
            _subscriber = subscriber;
            _distributor = distributor;
			
			_packageType=packageType;

			_uuid = Guid.NewGuid();
        }

        public Guid Uuid
        {
            get { return _uuid;}
        }

        public string Subscriber
        {
            get { return _subscriber; }
        }

        public string Distributor
        {
            get { return _distributor;}
        }

		public PackageSourceType PackageType
		{
			get { return _packageType;}
		}

        /// <summary>
        /// Null until the first Add call.
        /// </summary>
        public ArrayList PackageInfo
        {
            get { return _packageInfo; }
        }

        public TimeSpan SubscriberLockTime
        {
            get { return _subscriberLockTime; }
            set { _subscriberLockTime = value; }
        }

        public TimeSpan DistributorLockTime
        {
            get { return _distributorLockTime; }
            set { _distributorLockTime = value; }
        }

        public void Add(string info)
        {
            if (_packageInfo == null) _packageInfo = new ArrayList();
            _packageInfo.Add(info);
        }

        /// <summary>
        /// Each call overwrites the previous exception fields, so only the latest is kept.
        /// </summary>
        public void SetException(ExceptionResponce exception)
        {
            _exceptionType = exception.ExceptionType;
            _exceptionMessage = exception.ExceptionMessage;
            _exceptionStack = exception.ExceptionStack;

            _exceptionDateTime = exception.ExceptionDateTime;
        }

        public void SetException(Exception exception)
        {
            _exceptionType = exception.GetType().Name;
            _exceptionMessage = exception.Message;
            _exceptionStack = exception.StackTrace;

            // Local current time, whereas the other overload keeps the time reported in the
            // response.
            _exceptionDateTime = DateTime.Now;
        }


        public string ExceptionType
        {
            get { return _exceptionType; }
        }

        public string ExceptionMessage
        {
            get { return _exceptionMessage; }
        }

        public string ExceptionStack
        {
            get { return _exceptionStack; }
        }

        public DateTime ExceptionDateTime
        {
            get { return _exceptionDateTime; }
        }

        public int PackageSize
        {
            get { return _packageSize; }
            set { _packageSize = value; }
        }

        public int TotalSize
        {
            get { return _totalSize; }
            // A value above _maxSize (104857600) is stored as 0, not clamped, so accumulating past
            // the bound restarts the total from zero.
            set
            {
                if (value > _maxSize) value = 0;
                _totalSize = value;
            }
        }
    }
}
