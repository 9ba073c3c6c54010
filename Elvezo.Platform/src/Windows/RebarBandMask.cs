/*
 * Bit flags naming which fields of a rebar band-info structure are valid. Each value is a distinct
 * power of two, so several fields combine with bitwise OR.
 */
namespace Elvezo.Platform.Windows
{
    public enum RebarBandMask
    {
        RBBIM_STYLE = 1,
        RBBIM_COLORS = 2,
        RBBIM_TEXT = 4,
        RBBIM_IMAGE = 8,
        RBBIM_CHILD = 16,
        RBBIM_CHILDSIZE = 32,
        RBBIM_SIZE = 64,
        RBBIM_BACKGROUND = 128,
        RBBIM_ID = 256,
        RBBIM_IDEALSIZE = 512,
        RBBIM_LPARAM = 1024,
        RBBIM_HEADERSIZE = 2048,
    }
}
