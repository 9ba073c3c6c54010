/*
 * Agent kinds, stored as a byte. Values 0x00 to 0x0C run without gaps, and the inactive employee
 * and supplier kinds sit apart at 0x14 and 0x18.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum AgentType: byte
    {
        Unknown = 0x00,
        Enterprise = 0x01,
        Office = 0x02,
        Cash = 0x03,

        Customer = 0x04,
        Supplier = 0x05,
        Employee = 0x06,
        Group = 0x07,
        Spendings = 0x08,
        Transport = 0x09,
        Retail = 0x0A,
        ServiceSupplier = 0x0B,
        Representative = 0x0C,

        InactiveEmployee = 0x14,
        InactiveSupplier = 0x18
    }
}
