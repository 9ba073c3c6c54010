// A stand-in for SQL Server used only to run this project here: a TDS endpoint that Mono's
// System.Data.SqlClient connects to unchanged, handing statements to MariaDB through MySqlConnector.
// This file: TDS framing (packets <-> messages), decoding of request values (RPC parameters),
// and encoding of reply tokens (ENVCHANGE, LOGINACK, COLMETADATA, ROW, DONE, ERROR...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>One client request: the payloads of its packets up to the one with EOM.</summary>
	internal sealed class TdsMessage
	{
		public byte Type;
		public byte Status; // status of the first packet (0x08 = RESETCONNECTION)
		public byte[] Data;
	}

	internal static class Tds
	{
		public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, Login7 = 0x10, TransactionManager = 14, PreLogin = 0x12;
		public const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
		public const ushort CmdSelect = 0xC1, CmdUpdate = 0xC5;
		/// <summary>Collation Latin1_General_CI_AS (LCID 0x409, sort id 52: code page 1252).</summary>
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		public static readonly Encoding Ansi = Encoding.GetEncoding(1252);

		public static TdsMessage ReadMessage(Stream s)
		{
			var header = new byte[8];
			var data = new MemoryStream();
			var message = new TdsMessage();
			for (bool first = true; ; first = false)
			{
				if (!ReadExactly(s, header, 8)) return null;
				int length = (header[2] << 8) | header[3];
				if (length < 8) throw new IOException("bad TDS packet length");
				var payload = new byte[length - 8];
				if (!ReadExactly(s, payload, payload.Length)) return null;
				data.Write(payload, 0, payload.Length);
				if (first) { message.Type = header[0]; message.Status = header[1]; }
				if ((header[1] & 0x01) != 0) break;
			}
			message.Data = data.ToArray();
			return message;
		}

		private static bool ReadExactly(Stream s, byte[] buffer, int count)
		{
			for (int read = 0; read < count;)
			{
				int n = s.Read(buffer, read, count - read);
				if (n <= 0) return false;
				read += n;
			}
			return true;
		}
	}

	/// <summary>Reads the little-endian TDS forms out of a request payload.</summary>
	internal sealed class TdsReader
	{
		private readonly byte[] _data;
		public int Pos;
		public TdsReader(byte[] data, int pos = 0) { _data = data; Pos = pos; }
		public bool AtEnd { get { return Pos >= _data.Length; } }

		public byte U8() { return _data[Pos++]; }
		public byte Peek() { return _data[Pos]; }
		public ushort U16() { ushort v = BitConverter.ToUInt16(_data, Pos); Pos += 2; return v; }
		public int I32() { int v = BitConverter.ToInt32(_data, Pos); Pos += 4; return v; }
		public uint U32() { uint v = BitConverter.ToUInt32(_data, Pos); Pos += 4; return v; }
		public long I64() { long v = BitConverter.ToInt64(_data, Pos); Pos += 8; return v; }
		public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(_data, Pos, b, 0, n); Pos += n; return b; }
		public string Unicode(int chars) { string s = Encoding.Unicode.GetString(_data, Pos, chars * 2); Pos += chars * 2; return s; }
		public string BVarChar() { return Unicode(U8()); }

		/// <summary>Skips ALL_HEADERS (TDS 7.2+ puts it in front of batch, RPC and TM requests).</summary>
		public void SkipAllHeaders()
		{
			// The whole header block is skipped, so a transaction descriptor sent in it is never
			// read, whereas SQL Server uses that descriptor to tie the request to the client's
			// open transaction.
			int total = BitConverter.ToInt32(_data, Pos);
			Pos += total;
		}

		/// <summary>Reads a TYPE_INFO and the value that follows it (an RPC parameter); DBNull for NULL.</summary>
		public object TypedValue()
		{
			byte type = U8();
			switch (type)
			{
				case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
				{
					U8();
					int len = U8();
					return len == 0 ? DBNull.Value : Fixed(type, len);
				}
				case 0x6A: case 0x6C: // DECIMALN NUMERICN
				{
					U8(); U8(); byte scale = U8();
					int len = U8();
					return len == 0 ? DBNull.Value : (object) Decimal(len, scale);
				}
				case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: // (N)VARCHAR (N)CHAR VARBINARY BINARY
				{
					ushort max = U16();
					bool text = type != 0xA5 && type != 0xAD;
					if (text) Pos += 5; // collation
					byte[] raw = max == 0xFFFF ? Plp() : ShortLen();
					return raw == null ? DBNull.Value : Decode(type, raw);
				}
				case 0x23: case 0x63: case 0x22: // TEXT NTEXT IMAGE
				{
					U32();
					if (type != 0x22) Pos += 5;
					uint len = U32();
					if (len == 0xFFFFFFFF) return DBNull.Value;
					return Decode(type, Bytes((int) len));
				}
				case 0x28: // DATE
				{
					int len = U8();
					return len == 0 ? DBNull.Value : (object) Date3();
				}
				case 0x2A: // DATETIME2
				{
					byte scale = U8();
					int len = U8();
					if (len == 0) return DBNull.Value;
					long t = 0;
					for (int i = 0; i < len - 3; i++) t |= (long) U8() << (8 * i);
					for (int i = scale; i < 7; i++) t *= 10;
					return Date3().AddTicks(t);
				}
				case 0x62: // SQL_VARIANT: base type, property bytes, then the data
				{
					U32();
					uint len = U32();
					if (len == 0) return DBNull.Value;
					int end = Pos + (int) len;
					byte baseType = U8();
					int props = U8();
					object v;
					switch (baseType)
					{
						case 0x30: case 0x34: case 0x38: case 0x7F: case 0x32: case 0x3B: case 0x3E: case 0x3D: case 0x3A: case 0x3C: case 0x7A: case 0x24:
							Pos += props; v = Fixed(FixedToNullable(baseType), end - Pos); break;
						case 0x6A: case 0x6C:
							U8(); { byte scale = U8(); v = Decimal(end - Pos, scale); } break;
						default:
							Pos += props; v = Decode(baseType, Bytes(end - Pos)); break;
					}
					Pos = end;
					return v;
				}
				default:
					// Types outside these cases, such as TIME, DATETIMEOFFSET, XML or table-valued
					// parameters, end in NotSupportedException here, while SQL Server accepts them
					// as RPC parameters.
					throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2") + " is not handled by the stand-in");
			}
		}

		private static byte FixedToNullable(byte t)
		{
			switch (t)
			{
				case 0x30: case 0x34: case 0x38: case 0x7F: return 0x26;
				case 0x32: return 0x68;
				case 0x3B: case 0x3E: return 0x6D;
				case 0x3D: case 0x3A: return 0x6F;
				case 0x3C: case 0x7A: return 0x6E;
				default: return t;
			}
		}

		private object Fixed(byte type, int len)
		{
			switch (type)
			{
				case 0x26:
					switch (len) { case 1: return U8(); case 2: return (short) U16(); case 4: return I32(); default: return I64(); }
				case 0x68: return U8() != 0;
				case 0x6D:
					if (len == 4) { float f = BitConverter.ToSingle(_data, Pos); Pos += 4; return f; }
					{ double d = BitConverter.ToDouble(_data, Pos); Pos += 8; return d; }
				case 0x6E:
					if (len == 4) return I32() / 10000m;
					{ long hi = I32(); long lo = U32(); return ((hi << 32) | lo) / 10000m; }
				case 0x6F:
					if (len == 4) { int days = U16(); int minutes = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes); }
					{
						int days = I32(); long ticks300 = U32();
						return new DateTime(1900, 1, 1).AddDays(days).AddTicks((ticks300 * TimeSpan.TicksPerSecond + 150) / 300);
					}
				case 0x24: return new Guid(Bytes(16));
				default: throw new NotSupportedException("TDS type 0x" + type.ToString("X2"));
			}
		}

		private decimal Decimal(int len, byte scale)
		{
			bool positive = U8() == 1;
			var mag = new byte[16];
			Buffer.BlockCopy(_data, Pos, mag, 0, len - 1);
			Pos += len - 1;
			// A magnitude over 96 bits is refused because System.Decimal holds no more, whereas
			// SQL Server takes DECIMAL values up to precision 38, which need up to 128 bits.
			if (BitConverter.ToInt32(mag, 12) != 0) throw new OverflowException("decimal parameter exceeds 96 bits");
			return new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), !positive, scale);
		}

		private DateTime Date3()
		{
			int days = U8() | (U8() << 8) | (U8() << 16);
			return new DateTime(1, 1, 1).AddDays(days);
		}

		private byte[] ShortLen()
		{
			ushort len = U16();
			return len == 0xFFFF ? null : Bytes(len);
		}

		private byte[] Plp()
		{
			ulong total = (ulong) I64();
			if (total == ulong.MaxValue) return null;
			var ms = new MemoryStream();
			for (uint chunk; (chunk = U32()) != 0;) ms.Write(Bytes((int) chunk), 0, (int) chunk);
			return ms.ToArray();
		}

		private static object Decode(byte type, byte[] raw)
		{
			switch (type)
			{
				case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(raw);
				// Single-byte text is decoded with code page 1252 whatever collation the parameter
				// carried (its five bytes are skipped above), while SQL Server decodes it by that
				// collation's code page.
				case 0xA7: case 0xAF: case 0x23: return Tds.Ansi.GetString(raw);
				default: return raw;
			}
		}
	}

	/// <summary>Builds a reply and sends it in packets of the negotiated size.</summary>
	internal sealed class TdsWriter
	{
		private readonly Stream _stream;
		private readonly MemoryStream _buffer = new MemoryStream();
		public int PacketSize = 4096;
		private byte _packetId = 1;

		public TdsWriter(Stream stream) { _stream = stream; }

		public void U8(byte v) { _buffer.WriteByte(v); }
		public void U16(ushort v) { U8((byte) v); U8((byte) (v >> 8)); }
		public void I32(int v) { Raw(BitConverter.GetBytes(v)); }
		public void I64(long v) { Raw(BitConverter.GetBytes(v)); }
		public void Raw(byte[] b) { _buffer.Write(b, 0, b.Length); }
		public void BVarChar(string s) { s = s ?? ""; U8((byte) s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
		public void UsVarChar(string s) { s = s ?? ""; U16((ushort) s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

		/// <summary>Sends the full packets built so far; final also sends the rest with EOM.</summary>
		public void Send(bool final)
		{
			int body = PacketSize - 8;
			byte[] data = _buffer.ToArray();
			int pos = 0;
			while (data.Length - pos > body || (final && pos < data.Length))
			{
				int n = Math.Min(body, data.Length - pos);
				bool last = final && pos + n == data.Length;
				// The SPID bytes of every packet header stay zero here, whereas SQL Server puts
				// the session's process id there.
				_stream.Write(new byte[] { Tds.Reply, (byte) (last ? 1 : 0), (byte) ((n + 8) >> 8), (byte) (n + 8), 0, 0, _packetId++, 0 }, 0, 8);
				_stream.Write(data, pos, n);
				pos += n;
			}
			_buffer.SetLength(0);
			_buffer.Write(data, pos, data.Length - pos);
			if (final) _stream.Flush();
		}

		public void SendIfFull() { if (_buffer.Length > PacketSize * 4) Send(false); }

		/// <summary>Drops a half-built reply (before anything of it was sent).</summary>
		public void Clear() { _buffer.SetLength(0); }

		// ---- tokens ----

		/// <summary>ENVCHANGE with B_VARCHAR values (database, language, packet size).</summary>
		public void EnvChange(byte type, string newValue, string oldValue)
		{
			byte[] n = Encoding.Unicode.GetBytes(newValue), o = Encoding.Unicode.GetBytes(oldValue);
			U8(0xE3); U16((ushort) (3 + n.Length + o.Length)); U8(type);
			U8((byte) newValue.Length); Raw(n); U8((byte) oldValue.Length); Raw(o);
		}

		/// <summary>ENVCHANGE with B_VARBYTE values (collation, transaction begin/commit/rollback).</summary>
		public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
		{
			U8(0xE3); U16((ushort) (3 + newValue.Length + oldValue.Length)); U8(type);
			U8((byte) newValue.Length); Raw(newValue); U8((byte) oldValue.Length); Raw(oldValue);
		}

		public void LoginAck()
		{
			const string name = "Microsoft SQL Server";
			U8(0xAD); U16((ushort) (1 + 4 + 1 + name.Length * 2 + 4));
			U8(1); Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar(name); Raw(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
		}

		public void Done(byte token, ushort status, ushort curCmd, long count)
		{
			U8(token); U16(status); U16(curCmd); I64(count);
		}

		public void ReturnStatus(int value) { U8(0x79); I32(value); }

		public void Error(int number, byte state, byte severity, string message, string procedure, int line)
		{
			message = message ?? "";
			if (message.Length > 4000) message = message.Substring(0, 4000);
			// Every error carries this fixed server name, where SQL Server gives the name of its
			// instance.
			const string server = "SqlServerStandIn";
			procedure = procedure ?? "";
			U8(0xAA);
			U16((ushort) (4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + procedure.Length * 2 + 4));
			I32(number); U8(state); U8(severity); UsVarChar(message); BVarChar(server); BVarChar(procedure); I32(line);
		}

		// ---- result sets ----

		public void ColMetadata(IList<ColumnType> columns)
		{
			U8(0x81); U16((ushort) columns.Count);
			foreach (var c in columns)
			{
				// Every column is reported nullable with user type zero, whatever the MariaDB
				// column allows, while SQL Server sends each column's real nullability.
				I32(0); U16(0x0009); // nullable | updatable-unknown: keeps the client on the nullable type forms
				U8(c.Code);
				switch (c.Code)
				{
					case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6F: U8((byte) c.Length); break;
					case 0x6A: U8((byte) c.Length); U8(c.Precision); U8(c.Scale); break;
					// Every text column carries the same fixed collation, where SQL Server sends
					// the collation of the column itself.
					case 0xE7: U16(c.Plp ? (ushort) 0xFFFF : (ushort) c.Length); Raw(Tds.Collation); break;
					case 0xA5: U16(c.Plp ? (ushort) 0xFFFF : (ushort) c.Length); break;
				}
				BVarChar(c.Name);
			}
		}

		public void Value(ColumnType c, object v)
		{
			bool isNull = v == null || v is DBNull;
			switch (c.Code)
			{
				case 0x24:
					if (isNull) { U8(0); return; }
					U8(16); Raw(v is Guid ? ((Guid) v).ToByteArray() : new Guid(Convert.ToString(v)).ToByteArray()); return;
				case 0x26:
					if (isNull) { U8(0); return; }
					U8((byte) c.Length);
					switch (c.Length)
					{
						case 1: U8(Convert.ToByte(v)); break;
						case 2: U16((ushort) Convert.ToInt16(v)); break;
						case 4: I32(Convert.ToInt32(v)); break;
						default: I64(v is ulong ? unchecked((long) (ulong) v) : Convert.ToInt64(v)); break;
					}
					return;
				case 0x68:
					if (isNull) { U8(0); return; }
					U8(1); U8((byte) (v is bool ? ((bool) v ? 1 : 0) : Convert.ToUInt64(v) != 0 ? 1 : 0)); return;
				case 0x6D:
					if (isNull) { U8(0); return; }
					if (c.Length == 4) { U8(4); Raw(BitConverter.GetBytes(Convert.ToSingle(v))); }
					else { U8(8); Raw(BitConverter.GetBytes(Convert.ToDouble(v))); }
					return;
				case 0x6F:
					if (isNull) { U8(0); return; }
					{
						var dt = Convert.ToDateTime(v);
						int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
						long t = (long) Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
						if (t >= 300L * 86400) { days++; t = 0; }
						U8(8); I32(days); I32((int) t);
					}
					return;
				case 0x6A:
					if (isNull) { U8(0); return; }
					{
						decimal d = Math.Round(Convert.ToDecimal(v), c.Scale, MidpointRounding.AwayFromZero);
						decimal scaled = decimal.Truncate(Math.Abs(d) * Pow10(c.Scale));
						int[] bits = decimal.GetBits(scaled);
						U8((byte) c.Length); U8((byte) (d < 0 ? 0 : 1));
						var mag = new byte[16];
						for (int i = 0; i < 3; i++) Buffer.BlockCopy(BitConverter.GetBytes(bits[i]), 0, mag, i * 4, 4);
						_buffer.Write(mag, 0, c.Length - 1);
					}
					return;
				case 0xE7:
					Bytes(c, isNull ? null : Encoding.Unicode.GetBytes(v is string ? (string) v : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
					return;
				case 0xA5:
					Bytes(c, isNull ? null : (byte[]) v);
					return;
			}
		}

		private static decimal Pow10(int n) { decimal p = 1; for (int i = 0; i < n; i++) p *= 10; return p; }

		private void Bytes(ColumnType c, byte[] b)
		{
			if (!c.Plp)
			{
				if (b == null) { U16(0xFFFF); return; }
				U16((ushort) b.Length); Raw(b); return;
			}
			if (b == null) { I64(-1); return; }
			I64(b.Length);
			if (b.Length > 0) { I32(b.Length); Raw(b); }
			I32(0);
		}
	}

	/// <summary>The TDS form of one result column.</summary>
	internal sealed class ColumnType
	{
		public string Name;
		public byte Code;     // 0x24 guid, 0x26 intn, 0x68 bitn, 0x6D fltn, 0x6F datetimn, 0x6A decimaln, 0xE7 nvarchar, 0xA5 varbinary
		public int Length;    // byte length (fixed types) or max length (nvarchar bytes, varbinary bytes)
		public byte Precision, Scale;
		public bool Plp;      // (max) types

		/// <summary>Maps a MySqlConnector column (its .NET type and size) to a SQL Server type;
		/// hint ("int", "bigint", ...) is the type T-SQL gives the expression (COUNT, CAST).</summary>
		public static ColumnType From(string name, Type type, long size, int precision, int scale, string hint)
		{
			var c = new ColumnType { Name = name };
			if (hint != null && (type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(sbyte)
				|| type == typeof(byte) || type == typeof(decimal) || type == typeof(ulong) || type == typeof(uint)))
			{
				c.Code = 0x26;
				c.Length = hint == "bigint" ? 8 : hint == "int" ? 4 : hint == "smallint" ? 2 : 1;
				return c;
			}
			if (type == typeof(Guid)) { c.Code = 0x24; c.Length = 16; }
			else if (type == typeof(bool) || (type == typeof(ulong) && size == 1)) { c.Code = 0x68; c.Length = 1; }
			else if (type == typeof(byte)) { c.Code = 0x26; c.Length = 1; }
			else if (type == typeof(sbyte) || type == typeof(short)) { c.Code = 0x26; c.Length = 2; }
			else if (type == typeof(int) || type == typeof(ushort)) { c.Code = 0x26; c.Length = 4; }
			else if (type == typeof(long) || type == typeof(uint) || type == typeof(ulong)) { c.Code = 0x26; c.Length = 8; }
			else if (type == typeof(double)) { c.Code = 0x6D; c.Length = 8; }
			else if (type == typeof(float)) { c.Code = 0x6D; c.Length = 4; }
			else if (type == typeof(DateTime)) { c.Code = 0x6F; c.Length = 8; }
			else if (type == typeof(decimal))
			{
				c.Code = 0x6A;
				c.Precision = (byte) Math.Max(1, Math.Min(38, precision == 0 ? 38 : precision));
				c.Scale = (byte) Math.Min(c.Precision, Math.Max(0, scale));
				c.Length = c.Precision <= 9 ? 5 : c.Precision <= 19 ? 9 : c.Precision <= 28 ? 13 : 17;
			}
			else if (type == typeof(byte[])) { c.Code = 0xA5; c.Plp = size <= 0 || size > 8000; c.Length = (int) Math.Max(1, size); }
			else { c.Code = 0xE7; c.Plp = size <= 0 || size > 4000; c.Length = (int) Math.Max(1, size) * 2; }
			return c;
		}
	}
}
