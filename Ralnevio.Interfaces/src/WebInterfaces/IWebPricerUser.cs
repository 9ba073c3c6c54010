/*
 * Login credentials and account ids for a web pricer user, plus an error message.
 */
namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IWebPricerUser
	{
		string Login { get; set; }

		string Password { get; set; }

		int BusinessAccountId { get; set; }

		int TricepsUserId { get; set; }

		string ErrorMessage { get; set; }
	}
}
