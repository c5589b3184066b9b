/*
 * Binding data source that reports whether one serialized tutorial step is complete. While
 * enabled, it signals a data change on every controller tutorial event so bound GUI re-reads the
 * value.
 */
using UnityEngine;

using Vellatix.Binding;

namespace Vellatix.Duels
{
    public class LocalTutorialGUIElement : DataSource
    {
        [SerializeField]
        private LocalTutorialFrameBaseStepInfo _step;
        private GUIFormInfo _frameInfo;
        private LocalFrameTutorial _frameTutorial;

        public LocalTutorialGUIElement()
            : base()
        {
        }

        private void OnEnable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted += LocalTutorialController_LocalFrameTutorialStepCompleted;
        }

        private void OnDisable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted -= LocalTutorialController_LocalFrameTutorialStepCompleted;
        }
        
        private void LocalTutorialController_LocalFrameTutorialStepCompleted()
        {
            OnDataChanged();
        }

        public bool isTutorialComplete
        {
            get
            {
                // When no step is assigned, the element reads as complete.
                return _step == null || _step.IsCompleted();
            }
        }        
    }
}
