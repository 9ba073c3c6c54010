/*
 * Team member attendance states numbered 0–3, with Normal as the zero default.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum TeamMemberState
    {
        Normal = 0,
        Miss = 1,

        CompensatoryHoliday = 2,
        
        SickHoliday = 3
    }
}
