/*
 * Provides a singleton entry point that other code calls to open and close the game's frames and
 * popups. Each frame or popup is configured as a GUIFrameInfo or GUIPopupInfo and handed to
 * GUIFrames or GUIPopups with show options and arguments. The default loading screen is tied to
 * app events: it is shown on Start and on app start, and hidden on login success. Some popups go
 * through ShowPopup and HidePopup, which keep a per-popup count so that a popup requested several
 * times stays up until it has been hidden as often; the rest are shown and hidden directly.
 * MainMenus picks the entry frame from tutorial and unclaimed-reward state and starts the key
 * timer.
 */
namespace Vellatix.Duels
{
    using System;
    using System.Collections.Generic;
    using Vellatix.Binding;
    using Stores;
    using UnityEngine;
    
    public class GUIGame : Singleton<GUIGame>
    {
        [Header("Main frames")]
        [SerializeField]
        private GUIFrameInfo _mainMenuFrame;

        [SerializeField]
        private GUIFrameInfo _mainMenuCrateFrame;

        [Header("Tutorial")]
        [SerializeField]
        private GUIFrameInfo _tutorialMenuFrame;

        [SerializeField]
        private GUIFrameInfo _tutorialMenuCrateFrame;

        [SerializeField]
        private GUIFrameInfo _tutorialMenuCratePartFrame;

        [Header("Popups")]
        [SerializeField]
        private GUIPopupInfo _connectingFrame;

        [SerializeField]
        private GUIPopupInfo _clanInfo;
        
        [SerializeField]
        private GUIPopupInfo _characterPartComparePopup;

        [SerializeField]
        private GUIPopupInfo _actionLevelUpPopup;

        [SerializeField]
        private GUIPopupInfo _loadingOverlay;

        [SerializeField]
        private GUIPopupInfo _errorOverlay;

        [SerializeField]
        private GUIPopupInfo _profilePreviewPopup;

        [SerializeField]
        private GUIPopupInfo _shopPopup;
        
        public GUIPopupInfo characterPartComparePopup
        {
            get
            {
                return _characterPartComparePopup;
            }
        }

        [SerializeField]
        private GUIPopupInfo _characterPartDetails;

        [SerializeField]
        private GUIPopupInfo _partCrateDetailsPopup;

        [SerializeField]
        private GUIPopupInfo _partRewardPopup;

        [SerializeField]
        private GUIPopupInfo _characterPartTypeDetailsPopup;
		
		[SerializeField]
        private GUIPopupInfo _actionsDetailsPopup;

        [SerializeField]
        private GUIPopupInfo _rankingGroup;

        [SerializeField]
        private GUIPopupInfo _warningPopup;

        [SerializeField]
        private GUIPopupInfo _notePopup;

        public GUIFrameInfo tutorialMenuFrame
        {
            get { return _tutorialMenuFrame; }
        }

        [SerializeField]
        private GUIPopupInfo _tutorialPopup;

        [Header("VersusPopup")]
        [SerializeField]
        private GUIPopupInfo _versusPopup;

        [SerializeField]
        private GUIPopupInfo _lootVersusPopup;

        [Header("Frames")]
        [SerializeField]
        private GUIFrameInfo _clanFrame;

        [SerializeField]
        private GUIFrameInfo _clanSearchFrame;

        [SerializeField]
        private GUIFrameInfo _clanCreateFrame;

        [SerializeField]
        private GUIFrameInfo _battleFrame;

        [SerializeField]
        private GUIFrameInfo _actionsCrateFrame;
        
        /// <summary>
        /// HideDefaultLoadingScreen clears this, so if login completes before Start runs, Start
        /// does not show the loading screen.
        /// </summary>
        private bool _showConnectingOnStart = true;

        /// <summary>
        /// InitKeysTimer creates this once; it stays null until then.
        /// </summary>
        private TimerSync _keysTimer;

        /// <summary>
        /// Holds the show count per popup for ShowPopup and HidePopup; HidePopup clamps each entry
        /// so it never stays below zero.
        /// </summary>
        private Dictionary<GUIPopupInfo, int> _popupInvokeCount = new Dictionary<GUIPopupInfo, int>();

        public GUIPopupInfo versusPopup
        {
            get
            {
                return _versusPopup;
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            // These subscriptions are paired with the removals in OnDisable, so a disabled GUIGame
            // neither shows nor hides the loading screen on these events.
            App.OnStartApp += OnStartApp;
            App.OnLoginSuccess += LoginDone;
        }

        private void OnDisable()
        {
            App.OnStartApp -= OnStartApp;
            App.OnLoginSuccess -= LoginDone;
        }

        protected override GUIGame GetThis()
        {
            return this;
        }

        private void Start()
        {
            if (_showConnectingOnStart)
            {
                // This goes straight to GUIPopups rather than through ShowPopup, so it adds
                // nothing to the count, and one HideDefaultLoadingScreen call is enough to hide
                // it.
                GUIPopups.instance.Show(GameDefaults.instance.defaultLoadingScreen, ShowOptions.Immediate);
            }
        }

        private void OnStartApp()
        {
            // Like Start, this bypasses the show count.
            GUIPopups.instance.Show(GameDefaults.instance.defaultLoadingScreen, ShowOptions.Immediate);
        }

        private void LoginDone()
        {
            HideDefaultLoadingScreen();
        }

        private void ShowPopup(GUIPopupInfo popupInfo, ShowOptions options, params object[] args)
        {
            if (_popupInvokeCount.ContainsKey(popupInfo))
            {
                // Example: two ShowConnectingPopup calls raise the count to 2; the first
                // HideConnectingPopup lowers it to 1 and leaves the popup visible, and the second
                // reaches 0 and hides it.
                _popupInvokeCount.AddOrSet(popupInfo, _popupInvokeCount[popupInfo] + 1);
            }
            else
            {
                _popupInvokeCount.AddOrSet(popupInfo, 1);
            }

            GUIPopups.instance.Show(popupInfo, options, args);
        }

        private void HidePopup(GUIPopupInfo popupInfo, ShowOptions options)
        {
            if (_popupInvokeCount.ContainsKey(popupInfo))
            {
                _popupInvokeCount.AddOrSet(popupInfo, _popupInvokeCount[popupInfo] - 1);

                // Any count at or below zero is reset to 0 and the popup is hidden. Example:
                // hiding at count 0 gives -1, which is clamped back to 0, and Hide is called
                // again.
                if (_popupInvokeCount[popupInfo] <= 0)
                {
                    _popupInvokeCount.AddOrSet(popupInfo, 0);
                    GUIPopups.instance.Hide(popupInfo, options);
                }
            }
            else
            {
                // A popup that was never counted gets an entry of 0 and is hidden at once.
                _popupInvokeCount.AddOrSet(popupInfo, 0);
                GUIPopups.instance.Hide(popupInfo, options);
            }
        }

        public void ShowShopPopup()
        {
            GUIPopups.instance.Show(_shopPopup, ShowOptions.ShowImmediate);
        }

        public void ShowMainMenu()
        {
            GUIFrames.instance.Show(_mainMenuFrame, ShowOptions.Immediate);
        }

        public void ShowDefaultLoadingScreen()
        {
            // Unlike Start and OnStartApp, this path is counted. Two calls followed by one
            // HideDefaultLoadingScreen leave the screen visible with a count of 1.
            ShowPopup(GameDefaults.instance.defaultLoadingScreen, ShowOptions.Immediate);
        }

        public void HideDefaultLoadingScreen()
        {
            // The flag is cleared before hiding so that a Start running later does not show the
            // screen again.
            _showConnectingOnStart = false;
            HidePopup(GameDefaults.instance.defaultLoadingScreen, ShowOptions.Immediate);
        }

        public void ShowConnectingPopup()
        {
            ShowPopup(_connectingFrame, ShowOptions.Immediate);
        }

        public void HideConnectingPopup()
        {
            HidePopup(_connectingFrame, ShowOptions.Immediate);
        }

        public void ShowLoadingOverlay()
        {
            ShowPopup(_loadingOverlay, ShowOptions.ShowImmediate);
        }

        public void HideLoadingOverlay()
        {
            HidePopup(_loadingOverlay, ShowOptions.HideImmediate);
        }

        public void ShowErrorOverlay()
        {
            // The parameterless overload passes an empty callback rather than null. The chain ends
            // in the three-argument overload with a null text and a null log.
            ShowErrorOverlay(delegate {});
        }

        public void ShowErrorOverlay(Action onOk)
        {
            ShowErrorOverlay(null, onOk);
        }

        public void ShowErrorOverlay(string errorText)
        {
            // An omitted callback becomes an empty delegate here, whereas the (string, Action)
            // overload forwards whatever callback it receives, null included.
            ShowErrorOverlay(errorText, null, delegate {});
        }

        public void ShowErrorOverlay(string errorText, Action onOk)
        {
            ShowErrorOverlay(errorText, null, onOk);
        }

        public void ShowErrorOverlay(string errorText, string errorLog, Action onOk)
        {
            // Text, log and callback go to the popup as positional arguments, in that order.
            GUIPopups.instance.Show(_errorOverlay, ShowOptions.ShowImmediate, errorText, errorLog, onOk);
        }

        public void ShowTutorialCrateScreen(Crate crate)
        {
            GUIFrames.instance.Show(_tutorialMenuCratePartFrame, ShowOptions.None, crate);
        }

        public void ShowRankingGroup(RankingGroup rgroup)
        {
            GUIPopups.instance.Show(_rankingGroup, ShowOptions.Force, rgroup);
        }

        public void ShowVersusScreen(BattleOpponentsPair opponentsPair)
        {
            GUIPopups.instance.Show(_versusPopup, ShowOptions.Immediate, opponentsPair);
        }

        public void HideVersusScreen()
        {
            GUIPopups.instance.Hide(_versusPopup, ShowOptions.Immediate);
        }

        public void ShowBattleScreen()
        {
            GUIFrames.instance.Show(_battleFrame, ShowOptions.Immediate);
        }

        public void ShowClanScreen(Clan clan)
        {
            GUIFrames.instance.Show(_clanFrame, ShowOptions.None, clan);
        }

        public void ShowClanInfoPopup(Clan clan)
        {
            ShowPopup(_clanInfo, ShowOptions.None, clan);
        }

        public void ShowClanSearchScreen(List<BaseClan> clans)
        {
            GUIFrames.instance.Show(_clanSearchFrame, ShowOptions.None, clans);
        }

        public void ShowClanCreateScreen()
        {
            GUIFrames.instance.Show(_clanCreateFrame, ShowOptions.None);
        }

        public void ShowActionLevelUp(ProfileActionLevelUpContainer container)
        {
            GUIPopups.instance.Show(_actionLevelUpPopup, ShowOptions.None, container);
        }

        public void HideActionLevelUp()
        {
            GUIPopups.instance.Hide(_actionLevelUpPopup, ShowOptions.Immediate);
        }

        public void ShowActionDetails(MasteryDetailGUIItemView.MasteryBattleActionGUIWrapper action)
        {
            GUIPopups.instance.Show(_actionsDetailsPopup, ShowOptions.None, action);
        }        

        public void ShowWarning(string warningText)
        {
            ShowWarning(warningText, null);
        }

        public void ShowWarning(string warningText, Action onOk)
        {
            ShowWarning(warningText, onOk, null);
        }

        public void ShowWarning(string warningText, Action onOk, Action onCancel)
        {
            // All three values travel to the popup as one Warning object. The shorter overloads
            // leave onOk and onCancel null.
            GUIPopups.instance.Show(_warningPopup, ShowOptions.Force, new Warning { text = warningText, onOk = onOk, onCancel = onCancel});
        }

        public void ShowNote(NoteGUIView.Note note)
        {
            GUIPopups.instance.Show(_notePopup, ShowOptions.Immediate, note);
        }

        
        public void ShowProfilePreview(Player player)
        {
            GUIPopups.instance.Show(_profilePreviewPopup, ShowOptions.None, player);
        }    

        public void ShowCrateDetails(CrateReceipt crate)
        {
            GUIPopups.instance.Show(_partCrateDetailsPopup, ShowOptions.None, crate);
        }

        public void UpdateAllViews()
        {
           // Inactive children are included, so hidden views are refreshed as well;
           // DataBindingUtils updates the receivers of each DataSource.
           foreach (DataSource ds in GetComponentsInChildren<DataSource>(true))
           {
               DataBindingUtils.UpdateReceivers(ds);
           }
        }

        public void MainMenus()
        {
            // The timer is set up before any frame is chosen, so it runs whichever menu opens;
            // repeated calls create it only once.
            InitKeysTimer();

            // In tutorial mode, an unclaimed reward opens the tutorial crate frame and otherwise
            // the tutorial menu opens. Outside the tutorial, an unclaimed crate takes precedence
            // over an unclaimed reward, and the plain main menu opens only when neither exists.
            if (App.instance.tutorial != null)
            {
                if (App.instance.profile.unclaimedReward == null)
                {
                    GUIFrames.instance.Show(_tutorialMenuFrame, ShowOptions.Immediate); 
                }
                else
                {
                    GUIFrames.instance.Show(_tutorialMenuCrateFrame, ShowOptions.Immediate); 
                }
            }
            else
            {
                if (App.instance.profile.unclaimedCrate != null)
                {
                    // On this path no frame is shown from here; the crate view is created before
                    // the unclaimed crate is passed to RewardsController.
                    CrateView.instance.CreateAndShowCrate(true);
                    RewardsController.instance.ShowCrate(App.instance.profile.unclaimedCrate);
                }
                else if (App.instance.profile.unclaimedReward != null)
                {
                    CrateView.instance.CreateAndShowCrate(true);
                    GUIFrames.instance.Show(_mainMenuCrateFrame, ShowOptions.Immediate);
                }
                else
                {
                    GUIFrames.instance.Show(_mainMenuFrame, ShowOptions.Immediate); 
                }
            }
        }

        public void ShowCrateFrame(Action onRewardTaken)
        {
            GUIFrames.instance.Show(_mainMenuCrateFrame, ShowOptions.Immediate, onRewardTaken);
        }

        public void HideCurrentFrame()
        {
            // Hides whichever frame GUIFrames reports as current.
            GUIFrames.instance.Hide(GUIFrames.instance.GetCurrentFrameInfo());
        }

        public void CompareParts(CharacterPart newPart)
        {
            CompareParts(newPart, null);
        }

        public void CompareParts(CharacterPart newPart, Action onOk)
        {
            GUIPopups.instance.Show(characterPartComparePopup, ShowOptions.None, newPart, onOk);
        }

        public void PartDetails(CharacterPart part)
        {
            GUIPopups.instance.Show(_characterPartDetails, ShowOptions.None, part);
        }

        public void ShowPartsByType(CharacterPartTypeInfo typeInfo)
        {
            GUIPopups.instance.Show(_characterPartTypeDetailsPopup, ShowOptions.None, typeInfo);
        }

        public void RewardPopup(Reward reward)
        {
            GUIPopups.instance.Show(_partRewardPopup, ShowOptions.None, reward);
        }

        public void ShowTutorialPopup(LocalTutorialFrameTextStepInfo step)
        {
            // If the tutorial popup is already in the Ready state on its layer, it is hidden first
            // so that the ForceImmediate show below brings it up again with the new step.
            if (GUIFormManager.GetLayer(_tutorialPopup.layer).GetState(_tutorialPopup) == GUILayerFormState.Ready)
            {
                GUIPopups.instance.Hide(_tutorialPopup);
            }

            GUIPopups.instance.Show(_tutorialPopup, ShowOptions.ForceImmediate, step);
        }

        public bool IsTutorialPopupIsShowing()
        {
            // Returns true when any currently shown popup has the tutorial popup as its form info.
            return GUIPopups.instance.GetCurrentPopups().Select(p => p.formInfo).Contains(_tutorialPopup); 
        }

        public void InitKeysTimer()
        {
            if (_keysTimer == null)
            {
                // The timer is built once over the key currency. Its callback requests a client
                // value one higher than the current one, stamped with the current UTC time, and
                // then fires a sync; for example, 3 keys become 4.
                _keysTimer = new TimerSync(GameDefaults.instance.keyCurrencyInfo, () =>
                {
                    GameDefaults.instance.keyCurrencyInfo.UpdateClientAsync(DateTime.UtcNow, GameDefaults.instance.keyCurrencyInfo.value + 1);
                    SyncController.instance.FireSync();
                });
            }
        }

    }
}
