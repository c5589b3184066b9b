/*
 * Exposes one tutorial step, held by an item model, to bindings. While the component is enabled,
 * any step change reported by the local tutorial controller refreshes the model.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class ItemModelLocalTutorialFrameBaseStepInfo : ItemModel
    {
        public ItemModelLocalTutorialFrameBaseStepInfo()
        {
        }

        public LocalTutorialFrameBaseStepInfo stepInfo
        {
            get
            {
                return GetItem<LocalTutorialFrameBaseStepInfo>();
            }
        }

        public bool isCompleted
        {
            get
            {
                // This uses the step's own completion rule, which also requires earlier steps to
                // be complete or the whole tutorial to be finished.
                return stepInfo.IsCompleted();
            }
        }

        private void OnEnable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted += OnDataChanged;
        }

        /// <summary>
        /// Unsubscribing here stops the static event from calling into disabled instances.
        /// </summary>
        private void OnDisable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted -= OnDataChanged;
        }
    }
}
