/*
 * Scopes for IPinInfo.ConnectedTo, from the whole enterprise down to one user, each with a Russian
 * Description label.
 */
using System.ComponentModel;

namespace Ralnevio.Interfaces.WebInterfaces
{
	public enum ConnectedToTypes
	{
        [Description("всему предприятию")]
        TricepsUser,

        [Description("текущему офису")]
        Site,

        [Description("этому ПК")]
        Computer,

        [Description("текущему пользователю")]
        User
	}
}
