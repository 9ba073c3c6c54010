/*
 * Applicability outcomes take implicit values 0–5 in declared order, Applicable first,
 * NotApplicable last.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ApplicabilityType
    {
        Applicable,
        
        Warning,

        NotDefined,

        Unknown,

        Error,

        NotApplicable
    }
}
