/*
 * Service kinds 0–3, with the same names and order as AssignmentType.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ServiceType
    {
        Usual = 0,
        Regular = 1,
        Warranty = 2,
        Campaign = 3
    }
}
