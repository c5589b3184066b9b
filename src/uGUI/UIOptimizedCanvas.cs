using UnityEngine;

namespace Vellatix.uGUI
{
    /// <summary>
    /// Gives an object a canvas of its own, so changes inside it do not rebuild the canvas around it.
    /// </summary>
    public static class UIOptimizedCanvas
    {
        public static void AddToPoint(Transform point)
        {
            GameObjectUtils.GetComponent<Canvas>(point.gameObject, true);
        }
    }
}
