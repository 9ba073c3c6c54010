/*
 * Rebar window style bits, powers of two from 256 up to 32768, combined with OR into the window
 * style.
 */
namespace Elvezo.Platform.Windows
{
    public enum RebarStyle
    {
        RBS_TOOLTIPS = 256,
        RBS_VARHEIGHT = 512,
        RBS_BANDBORDERS = 1024,
        RBS_FIXEDORDER = 2048,
        RBS_REGISTERDROP = 4096,
        RBS_AUTOSIZE = 8192,
        RBS_VERTICALGRIPPER = 16384,
        RBS_DBLCLKTOGGLE = 32768,
    }
}
