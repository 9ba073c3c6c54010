/*
 * Shared reply prefixes and status strings, held as mutable static fields rather than constants.
 */
namespace Ralnevio.Interfaces.WebInterfaces
{
    public class WebConstants
	{
		public static string ErrorPrefix = "ERROR: ";
		public static string ShortErrorPrefix = "ERROR";
        public static string Ok = "OK";
        public static string SuperUserId = "crin";
	}
}
