using System;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// Thrown by a provider asked with <see cref="MissingValueResult.ThrowException"/> for a path
	/// that holds no value.
	/// </summary>
	[Serializable]
	public class MissingValueException : Exception
	{
		public MissingValueException(string path)
			: base(LS.ConfigurationDoesntContainValue(path))
		{
		}
	}
}
