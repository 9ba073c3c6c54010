/*
 * A Handled flag with a message body; the class does not derive from EventArgs.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
	public class HandledEventArgs
	{
		public bool Handled { get; set; }

		public string MessageBody { get; set; }
	}
}
