/*
 * Shows one text step of a local tutorial and completes it through LocalTutorialController. It
 * moves itself last among its siblings on show and whenever GUIDefaultLayer reports a form shown,
 * so the step stays drawn above the other UI there.
 */
using UnityEngine;

namespace Vellatix.Duels
{
	public class TutorialStepGUIView : GUIItemView
	{
		[SerializeField] private LocalTutorialFrameTextStepInfo _step;

		public LocalTutorialFrameTextStepInfo step
		{
			get
			{
				// Also copies the item into the serialized field, where it appears in the
				// inspector.
				_step = GetItem<LocalTutorialFrameTextStepInfo>();
				return GetItem<LocalTutorialFrameTextStepInfo>();
			}
		}

		public LocalFrameTutorial frameTutorial
		{
			get { return Singleton<LocalTutorialController>.instance.CheckFrameTutorial(step); }
		}

		public string tutorialText
		{
			get { 
				// Turns literal backslash-n pairs into line breaks, so text typed as Tap\nhere
				// splits into two lines.
				return step.line .Replace("\\n", "\n");
			}
		}

		private void OnEnable()
		{
			GUIDefaultLayer.afterShow += GUIDefaultLayer_afterShow;
		}

		private void OnDisable()
		{
			GUIDefaultLayer.afterShow -= GUIDefaultLayer_afterShow;
		}

		private void GUIDefaultLayer_afterShow( IGUIFormInfo obj )
		{
			FixSiblings();
		}

		protected override void OnShow()
		{
			base.OnShow();
			OnDataChanged();
			FixSiblings();
		}

		private void Start()
		{
			OnDataChanged();
		}

		private void FixSiblings()
		{
			transform.SetSiblingIndex( transform.parent.childCount + 1 );
		}
	
		public void CompleteStep()
		{
			// Closes the view before the controller handles completion.
			HidePopup();
			Singleton<LocalTutorialController>.instance.CompleteStep(step);
		}

		private void HidePopup()
		{
			if (GetComponent<GUIPopup>() != null)
			{
				GetComponent<GUIPopup>().Close();
			}
			else if (GetComponent<GUIFrame>() != null)
			{
				GetComponent<GUIFrame>().Close();
			}
		}
	}
}
