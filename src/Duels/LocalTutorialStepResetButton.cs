using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// Resets each serialized step through the tutorial controller, which saves and raises its
    /// event once per step.
    /// </summary>
    public class LocalTutorialStepResetButton : MonoBehaviour
    {
        [SerializeField]
        private LocalTutorialFrameBaseStepInfo[] _steps;

        public LocalTutorialStepResetButton()
            : base()
        {
        }

        public void ResetSteps()
        {
            // A null or empty array does nothing.
            if (_steps == null || _steps.Length == 0)
                return;

            _steps.ForEach(s => LocalTutorialController.instance.ResetStep(s));
        }
    }
}
