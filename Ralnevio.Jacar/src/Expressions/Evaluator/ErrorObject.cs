using System;

namespace Ralnevio.Jacar.Expressions.Evaluator
{
	/// <summary>
	/// The result of an operation that could not be performed. It is returned as a value instead of
	/// thrown, and its text is what is shown in place of the value, e.g. "Н/Д".
	/// </summary>
	[Serializable]
	public class ErrorObject
	{
		/// <summary>
		/// The shared empty error. Casting sequences compare against it by reference.
		/// </summary>
		public static readonly ErrorObject Empty = new ErrorObject(string.Empty);

		private readonly string _message;

		public ErrorObject(string message)
		{
			_message = message;
		}

		public string Message
		{
			get { return _message; }
		}

		public override string ToString()
		{
			return _message;
		}
	}
}
