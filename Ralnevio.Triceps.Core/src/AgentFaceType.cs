/*
 * Kinds of face an agent can have: physical, legal, or other.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum AgentFaceType
    {
        Physical,
        Legal,
        Other
    }
}
