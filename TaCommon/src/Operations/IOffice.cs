/*
 * Settable office record: a Guid identity, a name and a password.
 */
using System;

namespace TaCommon.Operations
{
    public interface IOffice
    {
        Guid UUID { get; set; }

        string Name { get; set; }

        string Password { get; set; }
    }
}
