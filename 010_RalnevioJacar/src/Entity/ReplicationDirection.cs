namespace Ralnevio.Jacar.Entity
{
    using System;

    /// <summary>
    /// Bit flags, so Both is Download and Upload combined and can be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum ReplicationDirection
    {
        None = 0x00,
        Download = 0x01,
        Upload = 0x02,
        Both = Download | Upload
    }
}
