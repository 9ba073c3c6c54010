/*
 * Static control notification codes 0 to 3, then messages numbering upward from STM_SETICON at
 * 368, so STM_GETIMAGE is 371.
 */
namespace Elvezo.Platform.Windows
{
    public enum StaticMessages
    {
        STN_CLICKED,
        STN_DBLCLK,
        STN_ENABLE,
        STN_DISABLE,
        STM_SETICON = 368, // 0x00000170
        STM_GETICON,
        STM_SETIMAGE,
        STM_GETIMAGE,
        STM_MSGMAX,
    }
}
