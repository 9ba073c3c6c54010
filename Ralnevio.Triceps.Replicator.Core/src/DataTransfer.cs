/*
 * Moves Message objects over a TcpClient stream using simple framing. Every frame starts with a
 * four-byte little-endian int: 0 means Ping, a negative value is a Pong carrying a byte count, and
 * a positive value is the length of an MD5 hash. That hash is followed by a data length and the
 * gzip-compressed serialized payload. The payload travels in chunks, and the sender blocks after
 * each chunk until the receiver answers with a Pong naming that chunk's length, so Send and
 * Receive must run as a pair on the two ends.
 */
using System;
using System.Net.Sockets;
using System.IO;
using Elvezo.Serialization.Binary;
using System.Threading;

using Ralnevio.Jacar;


namespace Ralnevio.Triceps.Replicator.Core
{
    public sealed class DataTransfer
    {
        /// <summary>
        /// Width of every header written by WriteSize, and the PackageSize reported for Ping and
        /// Pong frames.
        /// </summary>
        static int _sizeOfInt = 4;
        /// <summary>
        /// Milliseconds: Read adds 100 per 100 ms sleep, so the default allows 240 seconds of idle
        /// waiting.
        /// </summary>
        static int _timeOut = 240000;
        /// <summary>
        /// 10240 bytes. Both the sending loop and the acknowledging loop use this value, so chunk
        /// boundaries match on both ends.
        /// </summary>
        static int _chunkSize = 1024*10;

        private DataTransfer()
        {
        }

        public static byte[] Pack(object message)
        {
            BinarySerializer bf = new BinarySerializer();
            using (MemoryStream ms = new MemoryStream())
            {
                bf.Serialize(ms, message);
                ms.Flush();

                using (MemoryStream mso = new MemoryStream())
                using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream zcs = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(mso))
                {
                    byte[] input = ms.ToArray();
                    zcs.Write(input, 0, input.Length);
                    // Finish writes the gzip trailer into mso; reading mso before it would give a
                    // stream Unpack cannot decompress.
                    zcs.Finish();

                    return mso.ToArray();
                }
            }
        }


        /// <summary>
        /// Decompresses until Read returns 0, then rewinds and deserializes one object.
        /// </summary>
        public static object Unpack(byte[] data)
        {
            object result;

            using (System.IO.MemoryStream fsin = new System.IO.MemoryStream(data, false))
            using (ICSharpCode.SharpZipLib.GZip.GZipInputStream zcs = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(fsin))
            {
                fsin.Seek(0, SeekOrigin.Begin);

                MemoryStream mso = new MemoryStream();
                int inlength = 1024 * 2;
                byte[] bytes = new byte[1024 * 2];
                while (true)
                {
                    inlength = zcs.Read(bytes, 0, inlength);
                    if (inlength == 0) break;
                    mso.Write(bytes, 0, inlength);
                }

                BinaryDeserializer bdf = new BinaryDeserializer();
                mso.Seek(0, SeekOrigin.Begin);
                result = bdf.Deserialize(mso);
                mso.Close();
            }

            return result;
        }

        public static Message Receive(TcpClient client)
        {
            return Receive(client, _timeOut);
        }

        public static Message CheckPingPong(TcpClient client)
        {
            Message result = Receive(client, _timeOut);
            return result;
        }

        /// <summary>
        /// Reads size bytes in pieces of at most _chunkSize and acknowledges each piece with a
        /// header of minus its length, which is what Send waits for. Example: 25000 bytes arrive as
        /// 10240, 10240 and 4520, acknowledged with -10240, -10240 and -4520.
        /// </summary>
        private static byte[] Receive(TcpClient client, int size, int timeOut)
        {
            byte[] input = new byte[size];

            int position = 0;
            int leftLength = size;

            int waitedTime = 0;
            while (leftLength > 0 && waitedTime < timeOut)
            {
                byte[] inp = Read(client, leftLength < _chunkSize ? leftLength : _chunkSize, timeOut);
                inp.CopyTo(input, position);

                position += inp.Length;
                leftLength -= inp.Length;

                Pong(client, -1 * inp.Length);
            }

            return input;
        }

        /// <summary>
        /// Polls every 100 ms. Only sleep time counts toward timeOut. Throws if fewer than size
        /// bytes arrived in time, and returns null if a thread abort is pending.
        /// </summary>
        private static byte[] Read(TcpClient client, int size, int timeOut)
        {
            byte[] input = new byte[size];

            int position = 0;

            int waitTime = 0;

            while (position < size && waitTime < timeOut)
            {
                if (Thread.CurrentThread.ThreadState == ThreadState.AbortRequested) return null;

                if (client.GetStream().DataAvailable)
                {
                    position += client.GetStream().Read(input, position, size - position);
                }
                else
                {
                    waitTime += 100;
                    Thread.Sleep(100);
                }
            }

            if (position < size)
                throw new Exception(string.Format("Timeout, only {0} bytes was readed from {1} during {2}t", position, size, timeOut));

            return input;
        }

        /// <summary>
        /// 0 yields a Ping with an empty session, and a negative n yields a PongMessage with
        /// BytesReceived -n. A positive value is the hash length, followed by the data length and
        /// the chunked data.
        /// </summary>
        public static Message Receive(TcpClient client, int timeOut)
        {
            int size = ReadSize(client, timeOut);
            if (size <= 0)
            {
                // For the int.MinValue header written by Pong(client), -1 * size wraps to
                // int.MinValue, which matches no chunk length.
                Message signal = size == 0 ? new Message(MessageType.Ping, Guid.Empty) : (Message)new PongMessage(-1 * size);
                signal.PackageSize = _sizeOfInt;
                return signal;
            }

            byte[] hash = Read(client, size, timeOut);

            int dataSize = ReadSize(client, timeOut);

            byte[] data = Receive(client, dataSize, timeOut);

            System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] computedHash = md5Hash.ComputeHash(data);

            // The data is unpacked only after its MD5 matches the hash sent ahead of it.
            if (computedHash.Length != hash.Length) throw new Exception("Invalid Hash");

            for (int i = 0; i < hash.Length; i++)
                if (hash[i] != computedHash[i]) throw new Exception("Invalid Hash");

            object result = Unpack(data);

            // Counts both headers plus the hash and the data: with a 16-byte hash and 1000 data
            // bytes, 8 + 16 + 1000 = 1024. An object that is not a Message yields null.
            if (result is Message) ((Message)result).PackageSize = _sizeOfInt * 2 + size + dataSize;

            return result as Message;
        }

        public static void Ping(TcpClient client)
        {
            WriteSize(client, 0);
        }

        public static void Pong(TcpClient client)
        {
            Pong(client, int.MinValue);
        }

        /// <summary>
        /// A positive count would be read as a hash length, so only zero or negative counts are
        /// allowed. The send buffer is narrowed to the four header bytes for this write and then
        /// restored.
        /// </summary>
        private static void Pong(TcpClient client, int bytesReceived)
        {
            if (bytesReceived > 0)
                throw new InvalidOperationException("bytes received shoud be <=0");

            int tempSendBufferSize = client.SendBufferSize;
            client.SendBufferSize = _sizeOfInt;

            WriteSize(client, bytesReceived);

            client.SendBufferSize = tempSendBufferSize;
        }

        public static int Send(TcpClient client, byte[] buffer)
        {
            return Send(client, buffer, _timeOut);
        }

        /// <summary>
        /// After each chunk, blocks on Receive until a PongMessage reports exactly that chunk's
        /// length; anything else throws.
        /// </summary>
        public static int Send(TcpClient client, byte[] buffer, int timeOut)
        {
            int position = 0;
            int leftLength = buffer.Length;

            while (leftLength > 0)
            {
                int chunk = leftLength < _chunkSize ? leftLength : _chunkSize;

                byte[] outbuffer = new byte[_chunkSize];
                for (int i = 0; i < chunk; i++)
                    outbuffer[i] = buffer[position + i];

                leftLength -= chunk;
                position += chunk;

                client.GetStream().Write(outbuffer, 0, chunk);

                PongMessage pongRequest = Receive(client, timeOut) as PongMessage;

                if (pongRequest == null || pongRequest.BytesReceived != chunk)
                    throw new Exception(string.Format("Package was not send {0},{1}", pongRequest != null ? pongRequest.BytesReceived : -1, chunk));
            }

            return buffer.Length;
        }

        public static int Send(TcpClient client, Message message)
        {
            return Send(client, message, _timeOut);
        }

        /// <summary>
        /// Ping and Pong go out as a bare header (0 or int.MinValue). Other messages go out as:
        /// hash length, hash of the packed bytes, data length, chunked data. The result equals the
        /// PackageSize that Receive computes.
        /// </summary>
        public static int Send(TcpClient client, Message message, int timeOut)
        {
            if (message.Type == MessageType.Ping || message.Type == MessageType.Pong)
            {
                WriteSize(client, message.Type == MessageType.Ping ? 0 : int.MinValue);
                return _sizeOfInt;
            }

            byte[] data = Pack(message);

            System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hash = md5Hash.ComputeHash(data);
            int size = hash.Length;

            WriteSize(client, hash.Length);

            client.GetStream().Write(hash, 0, hash.Length);

            WriteSize(client, data.Length);

            Send(client, data, timeOut);

            int packageSize = _sizeOfInt * 2 + size + data.Length;
            
            return packageSize;
        }

        /// <summary>
        /// Little-endian: 300 becomes 2C 01 00 00 and -10 becomes F6 FF FF FF. ReadSize uses the
        /// same order, so negative Pong counts survive the trip.
        /// </summary>
        static void WriteSize(TcpClient client, int size)
        {
            byte[] sizeBytes = new byte[4];
            sizeBytes[0] = (byte)(size >> 0);
            sizeBytes[1] = (byte)(size >> 8);
            sizeBytes[2] = (byte)(size >> 16);
            sizeBytes[3] = (byte)(size >> 24);

            client.GetStream().Write(sizeBytes, 0, 4);
        }

        static int ReadSize(TcpClient client, int timeOut)
        {
            byte[] sizeBytes = Read(client, 4, timeOut);

            int size = (sizeBytes[0] & 0xff) | (sizeBytes[1] << 8) | (sizeBytes[2] << 16) | (sizeBytes[3] << 24);

            return size;
        }
    }
}
