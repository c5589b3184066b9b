/*
 * GUI view that decides whether to pop up one step's tutorial text. The check runs on show when
 * _checkOnShow is set, and on every controller tutorial event. The popup appears only if all of
 * the following hold: the step is an incomplete text step that is ready to check, its frame
 * tutorial is still open, that frame guards this view's form, and every configured bool source
 * property is true.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class LocalTutorialGUITipsPopupShow : GUIView
    {
        [SerializeField]
        private GUIFormInfo _formInfo;
        [SerializeField]
        private LocalTutorialFrameBaseStepInfo _stepInfo;
        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
        private PropertyDelegate[] _sourceProperties;
        [SerializeField]
        private bool _checkOnShow = true;

        public LocalTutorialGUITipsPopupShow()
            : base()
        {
        }

        private void OnEnable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted += CheckTutorialSteps;
        }

        private void OnDisable()
        {
            LocalTutorialController.LocalFrameTutorialStepCompleted -= CheckTutorialSteps;
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (_checkOnShow)
                CheckTutorialSteps();
        }

        private void CheckTutorialSteps()
        {
            if (_stepInfo == null)
                return;

            if (_stepInfo.IsCompleted())
                return;

            // With no form set in the inspector, the form info attached to this view through the
            // DB is used and cached in the field.
            if(_formInfo == null)
            {
                _formInfo = this.GetDBItem<GUIFormInfo>();

                if (_formInfo == null)
                    return;
            }

            // Null here means the step has no frame, or its frame tutorial is already complete.
            if (LocalTutorialController.instance.CheckFrameTutorial(_stepInfo) == null)
                return;

            // This limits the popup to the form that the step's frame tutorial guards.
            if (_formInfo != LocalTutorialController.instance.CheckFrameTutorial(_stepInfo).info.formForCheck)
                return;

            if (!_stepInfo.IsReadyToCheck() || !(_stepInfo is LocalTutorialFrameTextStepInfo))
                return;

            // Each delegate is initialized before it is read. All stops at the first false, and an
            // empty array passes.
            _sourceProperties.ForEach(sp => sp.Initialize<bool>());

            if (_sourceProperties.All(PropertyDelegateUtils.Get<bool>))
                GUIGame.instance.ShowTutorialPopup(_stepInfo as LocalTutorialFrameTextStepInfo);
        }

        /// <summary>
        /// Public entry point that runs the same check on demand.
        /// </summary>
        public void Check()
        {
            CheckTutorialSteps();
        }
    }
}
