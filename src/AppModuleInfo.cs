namespace Vellatix {
	/// <summary>
	/// A module that AppModules creates from its prefab, in priority order (lowest first), when it
	/// is enabled and supported here.
	/// </summary>
	[DBPrefab]
	public class AppModuleInfo : DBItem, IAppPlatformable {
		public bool enabled;
		public int priority;

		// App platform settings
		public ImplementationAppPlatforms appPlatforms;
		ImplementationAppPlatforms IAppPlatformable.platforms { get { return appPlatforms;}}
	}
}
