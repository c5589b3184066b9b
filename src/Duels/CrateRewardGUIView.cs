/*
 * Screen for the profile's pending crate, which is either an unclaimed Crate or a paid
 * CrateReward; both are read from the profile again on every access. Open plays the CrateView
 * animation and then either shows the crate's rewards or asks App to open the paid crate. When the
 * player lacks currency, Open shows the shop instead. Drop cancels a pending reward and returns to
 * the main menus. CrateChanged from CrateView triggers a data refresh.
 */
using Vellatix.GUI;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Vellatix.Duels {
    /// <summary>
    /// CrateRewardGUIView shows a crate to the user.
    /// </summary>
    public class CrateRewardGUIView : GUIView
    {
        private Action _onRewardTaken;

        private CrateReward reward => App.instance.profile.unclaimedReward;
        private Crate crate => App.instance.profile.unclaimedCrate;

        /// <summary>
        /// The reward's info takes priority over the crate's, and the result is null when neither
        /// is pending.
        /// </summary>
        public CrateInfo crateInfo => reward != null ? reward.info 
                                                     : crate == null ? null 
                                                                     : crate.info;

        public int cratePrice => reward != null ? reward.price : 0;

        public string crateName => crateInfo == null ? null : crateInfo.title_temp;

        public bool opening { get; private set; }

        /// <summary>
        /// True whenever no unclaimed crate exists, including when no reward is pending either.
        /// </summary>
        public bool isReward => crate == null;

        public bool canOpen => App.instance.profile.inventory.canAddItems;

        void OnEnable()
        {
            CrateView.instance.CrateChanged += Instance_CrateChanged;
        }

        void OnDisable()
        {
            CrateView.instance.CrateChanged -= Instance_CrateChanged;
        }

        private void Instance_CrateChanged()
        {
            OnDataChanged();
        }

        public override void OnParams(object[] args)
        {
            base.OnParams(args);
            // Keeps the first Action among the parameters, or null. It is handed to
            // RewardsController when a crate opens.
            _onRewardTaken = args.SelectNotNull(a => a as Action).FirstOrDefault();
        }

        protected override void OnShow()
        {
            base.OnShow();
        }
        
        public void Drop()
        {
            // Does nothing without a pending reward. When a crate is also pending, only the crate
            // field is cleared and the reward stays.
            if (reward != null)
            {
                App.instance.CancelCrate();

                if (App.instance.profile.unclaimedCrate != null)
                {
                    App.instance.profile.unclaimedCrate = null;
                } 
                else if (App.instance.profile.unclaimedReward != null)
                {
                    App.instance.profile.unclaimedReward = null;
                }

                GUIGame.instance.MainMenus();
            } 
        }

        /// <summary>
        /// Calls Open after a one-second delay.
        /// </summary>
        private IEnumerator C_WaitAndOpen()
        {
            yield return new WaitForSeconds(1);
            Open();
        }

        public void Open()
        {
            if (crate != null)
            {
                opening = true;
                OnDataChanged();
                // The crate property is read again when the animation ends, so the callback uses
                // whatever crate the profile holds at that moment.
                CrateView.instance.Open(() =>
                {
                    opening = false;
                    RewardsController.instance.ShowCrate(crate, _onRewardTaken);

                });
            }
            else if (reward != null)
            {
                // Compares the price against the balance of the crate's currency, e.g. a price of
                // 50 with 40 on hand shows the shop popup instead.
                if (reward.price <= crateInfo.currency.value)
                {
                    opening = true;
                    OnDataChanged();
                    CrateView.instance.Open(() =>
                    {
                        opening = false;
                        App.instance.OpenCrate();
                    });
                } else
                {
                    GUIGame.instance.ShowShopPopup();
                }
            }
            else
            {
                GUIGame.instance.MainMenus();
            }
        }
    }
}
