namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// The row sp_Database_Parameter returns about the database; nothing reads its columns yet.
	/// </summary>
	public class DatabaseParameter
	{
	}
}
