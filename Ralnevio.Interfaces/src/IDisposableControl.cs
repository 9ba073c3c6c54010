/*
 * Exposes whether a control is currently in the middle of being disposed.
 */
namespace Ralnevio.Interfaces
{
	public interface IDisposableControl
	{
		bool IsDisposing { get; }
	}
}
