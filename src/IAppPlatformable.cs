namespace Vellatix {
	/// <summary>
	/// An item that is supported only on some app platforms.
	/// </summary>
	public interface IAppPlatformable {
		ImplementationAppPlatforms platforms { get; }
	}
}
