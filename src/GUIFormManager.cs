/*
 * Registers the GUIBaseLayer components under this object in a static map keyed by their layer
 * info, so any code can find a layer through GetLayer. Awake logs and skips layers that have no
 * info or repeat info already registered, so the first one found wins. OnDestroy clears the whole
 * map.
 */
namespace Vellatix
{
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Менеджер форм.
    /// </summary>
    public class GUIFormManager : MonoBehaviour
    {
        /// <summary>
        /// Слои форм.
        /// </summary>
        private static Dictionary<IGUIFormLayerInfo, GUIBaseLayer> _layers = new Dictionary<IGUIFormLayerInfo, GUIBaseLayer>();

        /// <summary>
        /// Текущие слои.
        /// </summary>
        public static ICollection<GUIBaseLayer> layers => _layers.Values;

        private void Awake()
        {
            foreach (var layer in this.GetComponentsInChildren<GUIBaseLayer>())
            {
                if (layer.layerInfo == null)
                {
                    Debug.LogErrorFormat(layer, "Empty layer at {0}", layer.transform.GetPath());
                }
                else if (_layers.ContainsKey(layer.layerInfo))
                {
                    Debug.LogErrorFormat(layer, "Duplicate layer {1} at {0}", layer.transform.GetPath(), layer.layerInfo.name);
                }
                else
                {
                    _layers.Add(layer.layerInfo, layer);
                }
            }
        }

        private void OnDestroy()
        {
            _layers.Clear();
        }

        public static GUIBaseLayer GetLayer(IGUIFormLayerInfo layerInfo)
        {
            // Returns null for layer info that was never registered or has been cleared.
            return _layers.GetValue(layerInfo, null);
        }
    }
}
