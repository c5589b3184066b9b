namespace Vellatix {
	/// <summary>
	/// An item of the DB catalogue, known by its name.
	/// </summary>
	public interface IDBItem {
		string name { get; }
	}
}
