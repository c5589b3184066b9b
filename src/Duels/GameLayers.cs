using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// The scene layers the game puts its objects on.
    /// </summary>
    public static class GameLayers
    {
        /// <summary>
        /// Characters and chests shown in the scene.
        /// </summary>
        public const int SceneCharacter = 8;

        /// <summary>
        /// Puts the object and all its children on the layer.
        /// </summary>
        public static void SetLayer(GameObject gameObject, int layer)
        {
            gameObject.SetChildrenLayer(layer, true);
        }
    }
}
