/*
 * Replication directions as bit flags: Download (0x01) and Upload (0x02) are separate bits, so
 * Download | Upload equals Both (0x03).
 */
namespace Ralnevio.Jacar.Entity
{
    using System;

    /// <summary>
    /// Many names share the value 0x03, so ToString or Enum.GetName on such a value may return any
    /// one of them.
    /// </summary>
    [Flags]
    public enum ReplicationDirection
    {
        None = 0x00,
        Download = 0x01,
        Upload = 0x02,
        /// <summary>
        /// Every alias below has the value of Both, so Enum.Parse of any alias gives 0x03, and a
        /// switch cannot list two aliases as separate cases.
        /// </summary>
        Both = Download | Upload,

        // Names the entities use. The direction is only tested against None, so each of them
        // replicates both ways.
        HQ2Agent                  = Both,
        Pull                      = Both,
        Duplex                    = Both,
        Primary                   = Both,
        ManyToOne                 = Both,
        DontDuplicate             = Both,
        BiDirectional             = Both,
        ToNodeMaster              = Both,
        ReadOnly                  = Both,
        Publisher                 = Both,
        Master                    = Both,
        LocalToRemote             = Both,
        DbsToShell                = Both,
        All                       = Both,
        Local                     = Both,
        Forward                   = Both,
        Export                    = Both,
        BothDirections            = Both,
        UpDown                    = Both,
        Upward                    = Both,
        ToPublication             = Both,
        ServerToClient            = Both,
        PowerBypassAndConstraints = Both,
        OutgoingOnly              = Both,
        Out                       = Both,
        Normal                    = Both,
        Metadata                  = Both,
        Inbound                   = Both,
        From                      = Both,
        Down                      = Both
    }
}
