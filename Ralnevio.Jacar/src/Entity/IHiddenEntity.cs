namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Marks an entity class that stands for its base type and is stored under the base type's
	/// name.
	/// </summary>
	public interface IHiddenEntity
	{
	}
}
