/*
 * Style bits for one rebar band. Each value is a single power of two, so styles such as a row
 * break and the hidden state combine with OR.
 */
namespace Elvezo.Platform.Windows
{
    public enum RebarBandStyle
    {
        RBBS_BREAK = 1,
        RBBS_FIXEDSIZE = 2,
        RBBS_CHILDEDGE = 4,
        RBBS_HIDDEN = 8,
        RBBS_NOVERT = 16,
        RBBS_FIXEDBMP = 32,
        RBBS_VARIABLEHEIGHT = 64,
        RBBS_GRIPPERALWAYS = 128,
        RBBS_NOGRIPPER = 256,
        RBBS_USECHEVRON = 512,
        RBBS_HIDETITLE = 1024,
        RBBS_TOPALIGN = 2048,
    }
}
