/*
 * Relation kinds between agents, numbered in steps of ten from Other at 0 to Relative at 60.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum AgentRelationType
    {
        Other = 0,
        Employee = 10,
        Employer = 20,
        Friend = 30, 
        Referee = 40,
        CloneCard = 50,
        /// <summary>
        /// Родственник.
        /// </summary>
        Relative = 60

    }
}
