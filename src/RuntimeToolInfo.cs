namespace Vellatix {
    /// <summary>
    /// A tool of the RuntimeTools window, made from its prefab when it is enabled and supported here.
    /// </summary>
    [DBPrefab]
    public class RuntimeToolInfo : DBItem, IAppPlatformable {
        public bool enabled;

        // App platform settings
        public ImplementationAppPlatforms appPlatforms;
        ImplementationAppPlatforms IAppPlatformable.platforms { get { return appPlatforms; } }
    }
}
