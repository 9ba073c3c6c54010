/*
 * Mechanic grades numbered in steps of ten, with NotDefined at zero.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum MechanicType
    {
        NotDefined = 0,

        Mechanic = 10,

        Examiner = 20,

        Guru = 30
    }
}
