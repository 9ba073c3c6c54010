namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Drawing stage of a custom draw notification (CDDS_*).
    /// </summary>
    public enum CustomDrawStage
    {
        PrePaint = 0x00000001,
        PostPaint = 0x00000002,
        PreErase = 0x00000003,
        PostErase = 0x00000004,
        Item = 0x00010000,
        ItemPrePaint = Item | PrePaint,
        ItemPostPaint = Item | PostPaint,
        SubItem = 0x00020000
    }
}
