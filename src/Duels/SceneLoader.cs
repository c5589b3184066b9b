namespace Vellatix.Duels
{
    /// <summary>
    /// Loads the game's scenes. The menu is the scene the game starts in; the battle scenes come with
    /// the battles.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        protected override SceneLoader GetThis()
        {
            return this;
        }

        /// <summary>
        /// Back to the menu: as the menu scene starts, its placement shows the hero or the crate, then
        /// the main menus show again.
        /// </summary>
        public void LoadMenu()
        {
            MenuPlacement.instance.Check(null);
            GUIGame.instance.MainMenus();
        }
    }
}
