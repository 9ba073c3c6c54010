/*
 * States of a group member: Scheduled, Doce, or Failed, numbered 0–2.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum AgentGroupMemberState
    {
        Scheduled,
        Doce,
        Failed
    }
}
