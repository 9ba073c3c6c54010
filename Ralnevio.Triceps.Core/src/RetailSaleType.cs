/*
 * Retail sale kinds numbered 0–2: sale, service, or assignment, with the same names as
 * AssignmentSaleType's.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum RetailSaleType
    {
        Sale = 0,
        Service = 1,
        Assignment = 2
    }
}
