namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Codes count down from TBN_FIRST = -700; the A/W forms are separate codes, so handle both
    /// where either can arrive.
    /// </summary>
    public enum ToolbarNotifyMessage
    {
        TBN_FIRST = -700, // 0xFFFFFD44
        TBN_GETBUTTONINFOA = -700, // 0xFFFFFD44
        TBN_BEGINDRAG = -701, // 0xFFFFFD43
        TBN_ENDDRAG = -702, // 0xFFFFFD42
        TBN_BEGINADJUST = -703, // 0xFFFFFD41
        TBN_ENDADJUST = -704, // 0xFFFFFD40
        TBN_RESET = -705, // 0xFFFFFD3F
        TBN_QUERYINSERT = -706, // 0xFFFFFD3E
        TBN_QUERYDELETE = -707, // 0xFFFFFD3D
        TBN_TOOLBARCHANGE = -708, // 0xFFFFFD3C
        TBN_CUSTHELP = -709, // 0xFFFFFD3B
        TBN_DROPDOWN = -710, // 0xFFFFFD3A
        /// <summary>
        /// -711 is skipped, so there is no entry for it.
        /// </summary>
        TBN_GETOBJECT = -712, // 0xFFFFFD38
        TBN_HOTITEMCHANGE = -713, // 0xFFFFFD37
        TBN_DRAGOUT = -714, // 0xFFFFFD36
        TBN_DELETINGBUTTON = -715, // 0xFFFFFD35
        TBN_GETDISPINFOA = -716, // 0xFFFFFD34
        TBN_GETDISPINFOW = -717, // 0xFFFFFD33
        TBN_GETINFOTIPA = -718, // 0xFFFFFD32
        TBN_GETINFOTIPW = -719, // 0xFFFFFD31
        TBN_GETBUTTONINFOW = -720, // 0xFFFFFD30
        TBN_RESTORE = -721, // 0xFFFFFD2F
        TBN_SAVE = -722, // 0xFFFFFD2E
        /// <summary>
        /// To add a code, take its exact native value, not the next number down.
        /// </summary>
        TBN_INITCUSTOMIZE = -723, // 0xFFFFFD2D
    }
}
