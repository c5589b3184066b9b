/*
 * Shows a Warning item's text with an OK action and an optional Cancel action. Each action runs
 * its callback through CommonUtils.SafeInvoke and then closes the popup or frame.
 */
using UnityEngine;

namespace Vellatix.Duels
{
	public class WarningGUIView : GUIItemView
	{
		public Warning warning
		{
			get { return GetItem<Warning>(); }
		}

		public string warnintText
		{
			get { return warning.text; }
		}

		public bool hasCancel
		{
			get { return warning.onCancel != null; }
		}

		public void OkAction()
		{
			CommonUtils.SafeInvoke(warning.onOk);
			HidePopup();
		}

		protected override void OnShow()
		{
			base.OnShow();
			OnDataChanged();
		}

		private void Start()
		{
			OnDataChanged();
		}
	
		public void CancelAction()
		{
			if (warning.onCancel != null)
			{
				CommonUtils.SafeInvoke(warning.onCancel);
				HidePopup();
			}
			else
			{
				// Without a cancel callback, Cancel behaves exactly like OK.
				OkAction();
			}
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
