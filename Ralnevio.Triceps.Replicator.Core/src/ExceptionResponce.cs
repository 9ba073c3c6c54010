/*
 * Turns an Exception into a serializable response message that records the exception's type name,
 * message, stack trace and local capture time, with this machine's name as sender. All four values
 * are copied in the constructor and exposed read-only.
 */
using System;
using Ralnevio.Jacar.Data;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Zprava informujici o vyjimce.
	/// </summary>
	[Serializable]
	public class ExceptionResponce:Message
	{
		private DateTime _exceptionDateTime;
		private string _exceptionType;
		private string _exceptionMessage;
		private string _exceptionStack;

		/// <summary>
		/// Ctor. Vytvori vyjimku z dane Exception
		/// </summary>
		/// <param name="exception"></param>
		/// <param name="session"></param>
		/// <param name="companyName"></param>
		public ExceptionResponce(Exception exception,Guid session,string companyName)
			: base(MessageType.Responce,session,System.Environment.MachineName,companyName)
		{
			// Time the response is built, not when the exception was thrown.
			_exceptionDateTime=System.DateTime.Now;
			// Short type name only, without the namespace.
			_exceptionType=exception.GetType().Name;
			_exceptionMessage=exception.Message;
			_exceptionStack=exception.StackTrace;
		}

		public string ExceptionType
		{
			get {return _exceptionType;}
		}

		public string ExceptionMessage
		{
			get {return _exceptionMessage;}
		}

		public string ExceptionStack
		{
			get {return _exceptionStack;}
		}

		public DateTime ExceptionDateTime
		{
			get {return _exceptionDateTime;}
		}
	}
}
