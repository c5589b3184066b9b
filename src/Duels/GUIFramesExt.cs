/*
 * While enabled, listens to GUIDefaultLayer's afterShow event. After each form is shown, it logs
 * the rect of every direct RectTransform child at error level. Subscribing in OnEnable and
 * unsubscribing in OnDisable means a disabled component gets no callbacks.
 */
namespace Vellatix.Duels
{
    using UnityEngine;

    public class GUIFramesExt : MonoBehaviour
    {
        private void OnEnable()
        {
            GUIDefaultLayer.afterShow += OnAfterShow;
        }

        private void OnDisable()
        {
            GUIDefaultLayer.afterShow -= OnAfterShow;
        }

        private void OnAfterShow(IGUIFormInfo frameInfo)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                RectTransform trf = transform.GetChild(i) as RectTransform;
                if (trf != null)
                {
                    Debug.LogError(trf.rect);
                }
            }
        }
    }
}
