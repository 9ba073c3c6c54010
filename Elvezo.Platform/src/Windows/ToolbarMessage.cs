namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Values are WM_USER plus the native offset, for example TB_PRESSBUTTON is 1024 + 3.
    /// </summary>
    public enum ToolbarMessage
    {
        TB_PRESSBUTTON = 1027, // 0x00000403
        TB_INSERTBUTTON = 1045, // 0x00000415
        TB_DELETEBUTTON = 1046, // 0x00000416
        TB_BUTTONCOUNT = 1048, // 0x00000418
        TB_GETITEMRECT = 1053, // 0x0000041D
        TB_BUTTONSTRUCTSIZE = 1054, // 0x0000041E
        TB_SETBUTTONSIZE = 1055, // 0x0000041F
        TB_AUTOSIZE = 1057, // 0x00000421
        TB_SETIMAGELIST = 1072, // 0x00000430
        TB_GETRECT = 1075, // 0x00000433
        TB_SETBUTTONINFO = 1088, // 0x00000440
        TB_HITTEST = 1093, // 0x00000445
        TB_GETHOTITEM = 1095, // 0x00000447
        TB_SETHOTITEM = 1096, // 0x00000448
        TB_SETEXTENDEDSTYLE = 1108, // 0x00000454
    }
}
