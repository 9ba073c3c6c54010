/*
 * Conversation step roles: start, intermediate, success, or failure, numbered 0–3.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ConversationStepType
    {
        Start = 0,
        Intermediate = 1,
        Success = 2,
        Failure = 3
    }
}
