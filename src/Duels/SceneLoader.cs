using System;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// Loads the game's scenes. The menu is the scene the game starts in; a battle's scene is the arena of its
    /// location, the location's prefab.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        public static event Action<SceneInfo> OnSceneLoaded;

        private SceneInfo _battleScene;

        protected override SceneLoader GetThis()
        {
            return this;
        }

        /// <summary>
        /// Brings up the location's arena in place of an earlier one; onLoaded runs before OnSceneLoaded.
        /// </summary>
        public void LoadBattle(LocationInfo location, Action onLoaded)
        {
            UnloadBattle();
            _battleScene = new SceneInfo(location.LoadPrefab().Clone());
            onLoaded.SafeInvoke();
            OnSceneLoaded.SafeInvoke(_battleScene);
        }

        /// <summary>
        /// Back to the menu: the battle scene goes; as the menu scene starts, its placement shows the hero or the
        /// crate, then the main menus show again.
        /// </summary>
        public void LoadMenu()
        {
            UnloadBattle();
            MenuPlacement.instance.Check(null);
            GUIGame.instance.MainMenus();
        }

        private void UnloadBattle()
        {
            if (_battleScene != null)
            {
                Destroy(_battleScene.root);
                _battleScene = null;
            }
        }
    }
}
