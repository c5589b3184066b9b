/*
 * Backs the settings popup. It reads music, sound, login and profile state. It toggles music and
 * sound, saving PlayerPrefs right away, renames the character from a text element and starts
 * Facebook login. While enabled it listens to FacebookManager.AfterLogin. Each show or login runs
 * the configured messages and then refreshes bound data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	public class SettingsGUIView : GUIView
	{
		[SerializeField] private InputField _nameInput;
		[SerializeField] private Button _facebookLoginButton;
		[SerializeField] private Text _newNameText;
		[SerializeField, MessageDelegateSettings] private MessageDelegate[] _onFBLogin;

		public bool musicOn
		{
			get { return MusicController.allowed; }
		}

		public bool soundOn
		{
			get { return !Sfx.mute; }
		}

		public bool canNameBeChanged
		{
			get { return true; }
		}

		public bool canLogin
		{
			get { return !FacebookManager.instance.isLoggedIn; }
		}

		public string characterName
		{
			get { return Singleton<App>.instance.profile.character.name; }
		}

		public Character character
		{
			get { return Singleton<App>.instance.profile.character; }
		}

		public string profileId
		{
			get { return Singleton<App>.instance.profileIdentifier; }
		}

		protected override void OnShow()
		{
			base.OnShow();
			UpdateControls();
		}

		private void UpdateControls()
		{
			_onFBLogin.TryInvoke();
			OnDataChanged();
		}

		/// <summary>
		/// Paired with OnDisable so a disabled view gets no callback after login.
		/// </summary>
		private void OnEnable()
		{
			FacebookManager.AfterLogin += UpdateControls;
		}

		private void OnDisable()
		{
			FacebookManager.AfterLogin -= UpdateControls;
		}

		public void Close()
		{
			HidePopup();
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

		public void SwitchMusic()
		{
			MusicController.allowed = !MusicController.allowed;
			// Saved at once, so any preference the toggle writes survives an abrupt exit.
			PlayerPrefs.Save();
			OnDataChanged();
		}

		public void SwitchSfx()
		{
			Sfx.mute = !Sfx.mute;
			PlayerPrefs.Save();
			OnDataChanged();
		}

		public void SetNewName()
		{
			// The new name comes from the Text element, not from the input field.
			Singleton<App>.instance.RenameCharacter(_newNameText.text);
		}

		public void FacebookLogin()
		{
			// Disabled before the request so repeated taps do not start a second login.
			_facebookLoginButton.interactable = false;
			FacebookManager.instance.Login();
		}
		
		public void ContactUs()
		{
			// The profile id goes into the subject. The URL that is opened passes it through
			// EscapeUrl first.
			string url = EmailUtils.FormatEmailUrl("support@studio.example", "Question from : " + profileId);
            Debug.LogWarning(url);
            Application.OpenURL(EmailUtils.FormatEmailUrl("support@studio.example", EmailUtils.EscapeUrl("Question from : " + profileId)));
        }
    }
}
