using System;

namespace Vellatix.Duels
{
	/// <summary>
	/// The error overlay: shows what GUIGame.ShowErrorOverlay hands on (errorText, errorLog, onOk). OK closes it and
	/// runs onOk, which may be null.
	/// </summary>
	public class ErrorOverlayGUIView : GUIView
	{
		private Action _onOk;

		public string errorText { get; private set; }

		public string errorLog { get; private set; }

		public override void OnParams(object[] args)
		{
			errorText = args[0] as string;
			errorLog = args[1] as string;
			_onOk = args[2] as Action;
			OnDataChanged();
		}

		public void OkAction()
		{
			CommonUtils.SafeInvoke(_onOk);
			GetComponent<GUIPopup>().Close();
		}
	}
}
