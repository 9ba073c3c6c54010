/*
 * Image bytes with width, height, original and local file names, and a size.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IImageInfo
	{
		int Width { get; set; }

		int Height { get; set; }

		byte[] Buffer { get; set; }

		string OriginalFileName { get; set; }

		string LocalFileName { get; set; }

		int FileSize { get; set; }
	}
}
