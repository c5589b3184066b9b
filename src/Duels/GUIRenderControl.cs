/*
 * Keeps a static registry of the Canvases whose GUIRenderControl is enabled, so the static Hide
 * and Show can switch them all off or on together. Each component adds its own Canvas in OnEnable
 * and removes it in OnDisable. The Contains checks keep at most one entry per canvas. A canvas
 * whose component is disabled drops out and is untouched by later Hide or Show calls.
 */
namespace Vellatix.Duels
{
    using System.Collections.Generic;
    using UnityEngine;

    [RequireComponent(typeof(Canvas))]
    public class GUIRenderControl : MonoBehaviour
    {
        private Canvas _canvas;
        /// <summary>
        /// This list is static, so every instance shares it.
        /// </summary>
        static List<Canvas> _canvases = new List<Canvas>();

        private static void Register(Canvas canvas)
        {
            if (!_canvases.Contains(canvas))
            {
                _canvases.Add(canvas);
            }
        }

        private static void Unregister(Canvas canvas)
        {
            if (_canvases.Contains(canvas))
            {
                _canvases.Remove(canvas);
            }
        }

        public static void Hide()
        {
            _canvases.ForEach(canvas => canvas.enabled = false);
        }

        public static void Show()
        {
            _canvases.ForEach(canvas => canvas.enabled = true);
        }

        private void Awake()
        {
            // The canvas is cached in Awake, which runs before OnEnable, so Register receives it;
            // RequireComponent guarantees a Canvas is present.
            _canvas = GetComponent<Canvas>();
        }

        private void OnEnable()
        {
            Register(_canvas);
        }

        private void OnDisable()
        {
            Unregister(_canvas);
        }
    }
}
