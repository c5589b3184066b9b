/*
 * Keeps the profile's character shown under _characterRoot in the menu scene. Start waits until
 * App's profile and character exist and then builds the view. After that, each character-change
 * event calls Reset, which swaps the character on the same view instance. The view object is
 * cloned once from the default character's menu view and then reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Duels
{
	public class ProfileCharacterView : Singleton<ProfileCharacterView>
	{
		[SerializeField]
		private Transform _characterRoot;
		private Vector3 _defaultAngles;
		private CharacterView _characterView;

		public bool characterViewCreated { get; private set; }

		public Character character
		{
			get { return this._characterView.character; }
		}

		IEnumerator Start()
		{
			this._defaultAngles = transform.localRotation.eulerAngles;
			this.characterViewCreated = false;
			// Checks again at the end of every frame. The coroutine does not finish while the
			// profile has no character.
			while (Singleton<App>.instance.profile == null || Singleton<App>.instance.profile.character == null)
			{
				yield return new WaitForEndOfFrame();
			}

			yield return this.CreateCharacterView(Singleton<App>.instance.profile.character);
		}

        /// <summary>
        /// The static event is subscribed while the object is enabled and removed on disable, so a
        /// disabled object gets no calls.
        /// </summary>
        void OnEnable()
		{
			Profile.OnProfileCharacterChanged += Character_OnChanged;
		}

		void OnDisable()
		{
			Profile.OnProfileCharacterChanged -= Character_OnChanged;
		}

		void Character_OnChanged()
		{
			this.Reset();
		}

		/// <summary>
		/// Immediate version of CreateCharacterView. It takes the same steps but has no delay and
		/// does not touch the characterViewCreated flag. Assigning the character that is already
		/// shown only resets the rotation.
		/// </summary>
		public void UpdateCharacterView(Character character)
		{
			transform.localRotation = Quaternion.Euler(Vector3.zero);
			if (this._characterView == null)
			{
				this._characterView = ObjectUtils.Clone(GameDefaults.instance.defaultCharacterInfo.LoadMenuView());
				this._characterView.transform.SetParent(this._characterRoot);
				this._characterView.transform.ResetPRS();
			}
			if (this._characterView.character == character)
			{
				return;
			}
			this._characterView.character = character;
			GameLayers.SetLayer(this._characterView.gameObject, GameLayers.SceneCharacter);
		}

		public void Reset()
		{
			this.UpdateCharacterView(Singleton<App>.instance.profile.character);
		}

		public Coroutine Restore()
		{
			return this.StartCoroutine(C_Restore());
		}

		public IEnumerator C_Restore()
		{
			yield return this.StartCoroutine(this.CreateCharacterView(Singleton<App>.instance.profile.character));
		}

		public IEnumerator CreateCharacterView(Character character)
		{
			transform.localRotation = Quaternion.Euler(Vector3.zero);
			this.characterViewCreated = false;
			if (this._characterView == null)
			{
				this._characterView = ObjectUtils.Clone(GameDefaults.instance.defaultCharacterInfo.LoadMenuView());
				this._characterView.transform.SetParent(this._characterRoot);
				this._characterView.transform.ResetPRS();
			}
			// When that character is already shown, the coroutine ends here and
			// characterViewCreated stays false.
			if (this._characterView.character == character)
			{
				yield break;
			}
			this._characterView.character = character;
			GameLayers.SetLayer(this._characterView.gameObject, GameLayers.SceneCharacter);

			// The flag turns true only 0.2 seconds after the character is assigned.
			yield return new WaitForSeconds(0.2f);
			this.characterViewCreated = true;
		}

		protected override ProfileCharacterView GetThis()
		{
			return this;
		}
	}
}
