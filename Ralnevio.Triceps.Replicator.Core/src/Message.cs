/*
 * Base of everything DataTransfer sends. The type, session, sender host and company name travel
 * with the object, while PackageSize is set locally by DataTransfer from the bytes sent or read.
 */
using System;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class Message
	{
		/// <summary>
		/// Not serialized, so a received message never carries the sender's value.
		/// </summary>
		[NonSerialized]
		private int _packageSize;

		MessageType _type;
		string _companyName;

		Guid _session;
		/// <summary>
		/// The two-argument constructor keeps this default and leaves CompanyName null.
		/// </summary>
		string _localhost = Environment.MachineName;

		public Message(MessageType type, Guid session)
		{
			_type = type;
			_session = session;
        }

        public Message(MessageType type, Guid session, string senderHost, string companyName)
        {
            _type = type;
            _session = session;
            _localhost = senderHost;
            _companyName = companyName;
        }

		public Guid Session
		{
			get { return _session;}
		}
		public string Sender
		{
            get { return _localhost;}
		}

        public MessageType Type
        {
            get { return _type;}
        }

		public int PackageSize
		{
			get { return _packageSize;}
			set { _packageSize = value;}
		}

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }
	}
}
