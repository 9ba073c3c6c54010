/*
 * Message numbers to send to a rebar window. The values sit just above the Win32 user-message base
 * of 1024; for example, RB_INSERTBAND is 1024 + 10 and RB_GETBANDINFO is 1024 + 28.
 */
namespace Elvezo.Platform.Windows
{
    public enum RebarMessage
    {
        RB_DELETEBAND = 1026,
        RB_GETBARINFO = 1027,
        RB_SETBARINFO = 1028,
        RB_SETPARENT = 1031,
        RB_HITTEST = 1032,
        RB_GETRECT = 1033,
        RB_INSERTBAND = 1034,
        RB_SETBANDINFO = 1035,
        RB_GETBANDCOUNT = 1036,
        RB_GETROWCOUNT = 1037,
        RB_GETROWHEIGHT = 1038,
        RB_IDTOINDEX = 1040,
        RB_GETTOOLTIPS = 1041,
        RB_SETTOOLTIPS = 1042,
        RB_SETBKCOLOR = 1043,
        RB_GETBKCOLOR = 1044,
        RB_SETTEXTCOLOR = 1045,
        RB_GETTEXTCOLOR = 1046,
        RB_SIZETORECT = 1047,
        RB_BEGINDRAG = 1048,
        RB_ENDDRAG = 1049,
        RB_DRAGMOVE = 1050,
        RB_GETBARHEIGHT = 1051,
        /// <summary>
        /// Getting or setting band info passes a band-info structure whose mask field uses
        /// RebarBandMask bits to say which members to read or write.
        /// </summary>
        RB_GETBANDINFO = 1052,
        RB_MINIMIZEBAND = 1054,
        RB_MAXIMIZEBAND = 1055,
        RB_GETBANDBORDERS = 1058,
        RB_SHOWBAND = 1059,
        RB_SETPALETTE = 1061,
        RB_GETPALETTE = 1062,
        RB_MOVEBAND = 1063,
        RB_GETBANDMARGINS = 1064,
        RB_PUSHCHEVRON = 1067,
    }
}
