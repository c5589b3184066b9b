/*
 * Shows either the menu character or a reward crate, depending on whether the profile holds an
 * unclaimed reward or crate. It checks once on Start and again on Profile.OnRewardClaim while
 * enabled.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    public class MenuPlacement : Singleton<MenuPlacement>
    {
        [SerializeField]
        public GameObject character;
        [SerializeField]
        public GameObject crate;

        private CrateView _crateView;

        protected override MenuPlacement GetThis()
        {
            return this;
        }

        void Start()
        {
            Check(null);
        }

        void OnEnable()
        {
            Profile.OnRewardClaim += Check;
        }

        void OnDisable()
        {
            Profile.OnRewardClaim -= Check;
        }

        public void Check(CrateReward crateReward)
        {
            // The character shows when there is no profile, or when both unclaimedReward and
            // unclaimedCrate are null; any pending one hides it.
            character.SetActive(App.instance.profile != null ? App.instance.profile.unclaimedReward == null && App.instance.profile.unclaimedCrate == null : true);
            if (!character.activeSelf)
            {
                crate.SetActive(true);
                // CrateView is looked up once and cached; if the crate has none, it is shown but
                // CreateAndShowCrate is not called.
                if(_crateView == null)
                {
                    _crateView = crate.GetComponent<CrateView>();
                }
                if(_crateView != null)
                {
                    _crateView.CreateAndShowCrate();
                }
            }
            else
            {
                crate.SetActive(false);
            }
        }
    }
}
