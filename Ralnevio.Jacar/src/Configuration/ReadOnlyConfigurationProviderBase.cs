/*
 * Base class for configuration providers that can only be read. Subclasses supply CanRead and
 * GetValue. CanWrite always reports false, SetValue and RemoveNode throw NotSupportedException,
 * and Flush and Clear do nothing. GetMissingValue gives subclasses one shared way to answer a
 * lookup that found nothing, chosen by the caller's MissingValueResult.
 */
namespace Ralnevio.Jacar.Configuration
{
	using System;

	public abstract class ReadOnlyConfigurationProviderBase : IConfigurationProvider
	{
		#region IConfigurationProvider Members

		public abstract bool CanRead(string path);

		public bool CanWrite(string path)
		{
			return false;
		}

		/// <summary>
		/// Returns true for every path unless a subclass overrides it.
		/// </summary>
		public virtual bool CanOverride(string path)
		{
			return true;
		}

		public abstract object GetValue(string path, MissingValueResult missingValueResult);

		public virtual void Flush()//do nothing
		{
		}

		public void Clear() //do nothing
		{
		}

		public bool RemoveNode(string path)
		{
			throw new NotSupportedException(LS.ConfigurationProviderIsReadOnly);
		}

		public ConfigurationEventArgs SetValue(string path, object value)
		{
			throw new NotSupportedException(LS.ConfigurationProviderIsReadOnly);
		}

		#endregion

		#region	constructors

		protected ReadOnlyConfigurationProviderBase()
		{
		}

		#endregion

		#region	protected methods

		protected virtual object GetMissingValue(string path, MissingValueResult result)
		{
			switch (result)
			{
				case MissingValueResult.ReturnNull:
					return null;
				// The shared marker lets a caller tell a missing value apart from a null result.
				case MissingValueResult.ReturnMissingValue:
					return MissingValue.Empty;
				case MissingValueResult.ThrowException:
					throw new MissingValueException(path);
				// Any MissingValueResult outside the three handled cases, such as an unlisted
				// integer cast to the enum, throws InvalidOperationException.
				default:
					throw new InvalidOperationException(LS.InvalidArgument);
			}
		}

		#endregion
	}
}
