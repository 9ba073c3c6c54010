/*
 * Kinds a Message can be tagged with; ExceptionResponce uses Responce.
 */
namespace Ralnevio.Triceps.Replicator.Core
{
	public enum MessageType
	{
		Request,
		Responce,
		Command,
		Ping,
		Pong
	}
}
