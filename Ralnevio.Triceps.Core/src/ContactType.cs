/*
 * Contact channel kinds, numbered 0x00–0x06, with Other as the zero default.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ContactType
    {
        Other = 0x00,

        Phone = 0x01,

        CellPhone = 0x02,

        Email = 0x03,

        Web = 0x04,

        ICQ = 0x05,

        MSN = 0x06
    }
}
