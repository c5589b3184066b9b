/*
 * Component that marks its serialized step complete through the tutorial controller whenever
 * CompleteStep is called.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class LocalTutorialStepCompleteButton : MonoBehaviour
    {
        [SerializeField]
        private LocalTutorialFrameBaseStepInfo _step;

        public LocalTutorialStepCompleteButton()
            : base()
        {
        }

        public void CompleteStep()
        {
            LocalTutorialController.instance.CompleteStep(_step);
        }
    }
}
