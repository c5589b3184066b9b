/*
 * A tutorial step asset that links to its previous step, forming a chain. It is complete when the
 * whole tutorial is finished, or when its earlier steps are complete and the controller has it
 * flagged.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Vellatix.Duels
{    
	public class LocalTutorialFrameBaseStepInfo : ScriptableObject
    {
        [SerializeField]
        private LocalTutorialFrameBaseStepInfo _prevStep;

        public bool isLastStep;

        public bool IsCompleted()
        {
            return Singleton<LocalTutorialController>.instance.tutorialWasFinished 
                || (IsReadyToCheck() && Singleton<LocalTutorialController>.instance.IsStepCompleted(this));
        }

        public bool IsReadyToCheck()
        {
            // This walks back along the chain recursively. A step with no previous step is always
            // ready.
            return _prevStep == null || _prevStep.IsCompleted();
        }
	}
}
