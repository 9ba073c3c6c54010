/*
 * Win32 WM_SYSCOMMAND command values, spaced 0x10 apart from 0xF000. Windows uses the low four
 * bits of wParam itself, so mask wParam with 0xFFF0 before comparing.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum WindowsSystemCommands : int
    {
		Size = 0xF000,
		Move = 0xF010,
		Minimize = 0xF020,
		Maximize = 0xF030,
		NextWindow = 0xF040,
		PreviousWindow = 0xF050,
		Close = 0xF060,
		VerticalScroll = 0xF070,
		HorizontalScroll = 0xF080,
		MouseMenu = 0xF090,
		KeyMenu = 0xF100,
		Arrange = 0xF110,
		Restore = 0xF120,
		StartMenu = 0xF130,
		ScreenSave = 0xF140,
		HotKey = 0xF150,
		Default = 0xF160,
		MonitorPower = 0xF170,
		ContextHelp = 0xF180,
		Separator = 0xF00F
	}
}
