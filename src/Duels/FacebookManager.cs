using System;

using Facebook.Unity;

using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// Signs the player in with Facebook and registers the Facebook account with the game server for the player.
    /// </summary>
    public class FacebookManager : Singleton<FacebookManager>
    {
        /// <summary>
        /// Raised after each login attempt: once the account is registered, or when the sign-in failed.
        /// </summary>
        public static event Action AfterLogin;

        public bool isLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        protected override FacebookManager GetThis()
        {
            return this;
        }

        protected override void Awake()
        {
            base.Awake();
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }

        public void Login()
        {
            FB.LogInWithReadPermissions(new[] { "public_profile" }, OnLogin);
        }

        /// <summary>
        /// The account is registered under the character's name.
        /// </summary>
        private void OnLogin(ILoginResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
            {
                Debug.LogWarning("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
                AfterLogin.SafeInvoke();
                return;
            }
            App.instance.RegisterFacebook(result.AccessToken.UserId, App.instance.profile.character.name, () => AfterLogin.SafeInvoke());
        }
    }
}
