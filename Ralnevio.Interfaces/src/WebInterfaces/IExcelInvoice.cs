/*
 * An invoice number with raw file bytes and an error message.
 */
namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IExcelInvoice
	{
		string InvoiceNumber { get; set; }

		byte[] FileData { get; set; }

		string ErrorMessage { get; set; }
	}
}
