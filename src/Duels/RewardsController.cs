/*
 * Shows rewards one popup at a time and then grants them. The reward source is a crate, a loot
 * battle from InitRewards, or a plain list, and Clear resets all three before a new one is set.
 * StartShowRewards shows a locker popup, copies the rewards into a queue and previews the first
 * one. ShowNext previews the next reward, and once the queue is empty it calls ClaimRewards.
 * ClaimRewards adds character parts to the inventory, hides the locker, clears unclaimed crate
 * state for crates, and then runs the stored callback or loads the menu.
 */
namespace Vellatix.Duels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Json;
    using UnityEngine;

    public class RewardsController : Singleton<RewardsController>
    {
        private LootBattle _lootBattle;
        private Crate _crate;
        private IEnumerable<Reward> _rewards = default;

        [SerializeField]
        private GUIPopupInfo _lockerPopup = default;

        [SerializeField]
        private GUIPopupInfo _rewardPopup = default;

        public IEnumerable<Reward> rewards
        {
            get
            {
                IEnumerable<Reward> r;
                // A crate wins over a loot battle, which wins over the plain list.
                // ShowBattleRewards does not call Clear, so it relies on the _lootBattle left by
                // InitRewards.
                if (_crate != null)
                {
                    r = _crate.rewards;
                }
                else if (_lootBattle != null)
                {
                    r = _lootBattle.rewards;
                }
                else
                {
                    // A null or empty list becomes a new empty array.
                    r = _rewards == null || _rewards.Count() <= 0 ? new Reward[0] : _rewards;
                }
                return r;
            }
        }

        protected override RewardsController GetThis()
        {
            return this;
        }

        private Queue<Reward> _rewardsQueue;
        [SerializeField]
        private GUIPopupInfo[] _prevOpenedPopups = default;
        
        private void Clear()
        {
            _lootBattle = null;
            _crate = null;
            _rewards = null;
        }

        /// <summary>
        /// A battle that is not a LootBattle leaves every source empty, so a later display sees no
        /// rewards.
        /// </summary>
        public void InitRewards(BaseBattle battle)
        {
            Clear();

            if (battle is LootBattle)
            {
                _lootBattle = battle as LootBattle;
            }
        }

        public void ShowCrate(Crate crate)
        {
            ShowCrate(crate, null);
        }

        public void ShowCrate(Crate crate, Action onShow)
        {
            Clear();

            _crate = crate;
            StartShowRewards(onShow);
        }

        public void ShowRewardsList(IEnumerable<Reward> rewards)
        {
            ShowRewardsList(rewards, null);
        }

        public void ShowRewardsList(IEnumerable<Reward> rewards, Action onShow)
        {
            Clear();

            _rewards = rewards;
            StartShowRewards(onShow);
        }

        private Action _currentCallback;

        /// <summary>
        /// An empty list is claimed at once, which hides the locker popup and runs the callback.
        /// </summary>
        private void StartShowRewards(Action onShow)
        {
            
            // Kept for ClaimRewards, which runs it after the last reward has been shown.
            _currentCallback = onShow;
            
            GUIPopups.instance.Show(_lockerPopup);

            if (rewards.Count() == 0)
            {
                ClaimRewards();
                return;
            }
            // ClaimRewards reads the rewards property again rather than this queue, so granting
            // does not depend on how many rewards were previewed.
            _rewardsQueue = rewards.ToQueue();
            ShowNext();
        }
        
        
        

        /// <summary>
        /// Needs the queue created by StartShowRewards. Each call previews one reward, and the call
        /// after the last reward claims them all.
        /// </summary>
        public void ShowNext()
        {
            if (_rewardsQueue.Count > 0)
            {
                PreviewReward(_rewardsQueue.Dequeue());
            }
            else
            {
                ClaimRewards();
            }
        }

        Coroutine _rewardPopupCoroutine;

        /// <summary>
        /// A pending preview is stopped, so only the most recently requested reward waits for the
        /// popup and is shown.
        /// </summary>
        public void PreviewReward(Reward reward)
        {
            if (_rewardPopupCoroutine != null)
            {
                StopCoroutine(_rewardPopupCoroutine);
            }
            _rewardPopupCoroutine = StartCoroutine(C_PreviewPart(reward));
        }

        IEnumerator C_PreviewPart(Reward reward)
        {
            GUILayerInfo layerInfo = _rewardPopup.layer;
            GUIBaseLayer layer = GUIFormManager.GetLayer(layerInfo);

            // Дожидаемся пока окно будет скрыто
            while (layer.GetState(_rewardPopup) == GUILayerFormState.Ready)
            {
                yield return 0;
            }
            // Runs in the first frame the reward popup is no longer Ready, so a new popup is not
            // opened over one that is still ready.
            GUIGame.instance.RewardPopup(reward);
        }

        /// <summary>
        /// Requires an earlier InitRewards call with a LootBattle. The win-streak key check runs
        /// before the display, and claiming ends by loading the menu.
        /// </summary>
        public void ShowBattleRewards()
        {
            App.instance.profile.CheckWinStreakKeysReward(_lootBattle.rewards);
            
            StartShowRewards(SceneLoader.instance.LoadMenu);
        }

        public void ClaimRewards()
        {
            // Only CharacterPartReward entries are added to the inventory; this method gives
            // nothing for other reward types.
            rewards
                .SelectNotNull(r => r as CharacterPartReward)
                .ForEach(r =>
                {
                    App.instance.profile.inventory.AddPart(r.characterPart, true);
                });
            
            GUIPopups.instance.Hide(_lockerPopup);
            if (ProfileCharacterView.instance != null && ProfileCharacterView.instance.gameObject.activeSelf)
            {
                ProfileCharacterView.instance.UpdateCharacterView(App.instance.profile.character);
            }
            // For crates, an unclaimed crate is cleared if one is set; only when none is set is
            // the unclaimed reward cleared, so at most one of them is cleared per call.
            if (_crate != null)
            {
                if (App.instance.profile.unclaimedCrate != null)
                {
                    App.instance.profile.unclaimedCrate = null;
                }
                else if (App.instance.profile.unclaimedReward != null)
                {
                    App.instance.profile.unclaimedReward = null;
                }

                // The crate path opens the main menus before the callback. Other paths run only
                // the callback, or load the menu when no callback was given.
                App.instance.profile.character.FireOnChanged();
                
                GUIGame.instance.MainMenus();
                if (_currentCallback != null)
                {
                    _currentCallback.SafeInvoke();
                }
            } 
            else if (_currentCallback != null)
            {
                _currentCallback.SafeInvoke();
            } 
            else
            {
                SceneLoader.instance.LoadMenu();
            }
        }

        /// <summary>
        /// Clears the unclaimed crate. In the tutorial it puts the part straight on the character
        /// and records it as the chosen part; otherwise it passes the part id to ApplyCrate.
        /// </summary>
        public void ApplyPart(CharacterPart part)
        {
            App.instance.profile.unclaimedCrate = null;
            if (App.instance.isTutorial)
            {
                App.instance.profile.character.ReplacePart(part);
                App.instance.profile.character.FireOnChanged();
                App.instance.tutorial.choosedPart = part;
                GUIGame.instance.MainMenus();
            } 
            else
            {
                App.instance.ApplyCrate(part.id);
            }
        }
    }
}
