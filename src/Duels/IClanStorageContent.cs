namespace Vellatix.Duels
{
	/// <summary>
	/// A slot of the clan storage grid.
	/// </summary>
	public interface IClanStorageContent
	{
		int index { get; }
	}
}
