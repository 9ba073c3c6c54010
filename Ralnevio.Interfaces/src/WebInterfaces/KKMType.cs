/*
 * Cash register models, each with a Russian Description label; None means no register, and the
 * Atol entries separate versions 8, 10 and WebServer 10.
 */
using System.ComponentModel;

namespace Ralnevio.Interfaces.WebInterfaces
{
	/// <summary>
	/// Тип кассового аппарата
	/// </summary>
	public enum KKMType 
	{
		[Description("(нет)")]
		None,

		[Description("АТОЛ, версия 8")]
		Atol,

		[Description("ШТРИХ-М")]
		ShtrihM,

        [Description("КАСБИ")]
        Kasbi,

        [Description("АТОЛ, версия 10")]
        Atol10,

        [Description("АТОЛ, WebServer версия 10")]
        Atol10WebServer
	}
}
