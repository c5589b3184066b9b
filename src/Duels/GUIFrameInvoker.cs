/*
 * Shows the configured frame through GUIFrames as soon as this component wakes.
 */
namespace Vellatix.Duels
{
    using UnityEngine;

    public class GUIFrameInvoker : MonoBehaviour
    {
        [SerializeField]
        private GUIFrameInfo _frameToInvoke; 

        private void Awake()
        {
            GUIFrames.instance.Show(_frameToInvoke);
        }
    }
}
