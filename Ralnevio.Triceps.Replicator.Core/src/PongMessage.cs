/*
 * Pong signal carrying the byte count decoded from a negative frame header; the count is not
 * serialized and exists only on locally built instances.
 */
using System;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class PongMessage : Message
	{
		[NonSerialized]
		int _bytesReceived;

        public PongMessage(int bytesReceived): this(bytesReceived, Guid.Empty)
		{
			_bytesReceived = bytesReceived;
		}

        public PongMessage(int bytesReceived, Guid session)
            : base(MessageType.Pong, session)
		{
			_bytesReceived = bytesReceived;
		}

		public int BytesReceived
		{
			get { return _bytesReceived;}
		}
	}
}
