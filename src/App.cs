using System;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Duels;
using Vellatix.Json;

namespace Vellatix
{
    /// <summary>
    /// The application module: logs the device's player in at start, holds the profile and the server
    /// tutorial until it is completed, and wraps the game server routes the screens call, applying each reply.
    /// </summary>
    public class App : Singleton<App>
    {
        private const string ProfileIdentifierKey = "App.profileIdentifier";
        public const float BusyRetryDelay = 0.5f;

        public static event Action OnStartApp;
        public static event Action OnLoginSuccess;
        public static event Action<Crate> OnCrateOpened;

        /// <summary>
        /// Null until the login reply has come.
        /// </summary>
        public Profile profile { get; private set; }

        /// <summary>
        /// The server tutorial; null once the player is out of it.
        /// </summary>
        public Tutorial tutorial { get; private set; }

        public bool isTutorial { get { return tutorial != null; } }

        /// <summary>
        /// The device's player id: made on the first start and kept in PlayerPrefs, so every start logs
        /// into the same player.
        /// </summary>
        public string profileIdentifier
        {
            get
            {
                if (!PlayerPrefs.HasKey(ProfileIdentifierKey))
                {
                    PlayerPrefs.SetString(ProfileIdentifierKey, Guid.NewGuid().ToString("N"));
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetString(ProfileIdentifierKey);
            }
        }

        protected override App GetThis()
        {
            return this;
        }

        private void Start()
        {
            OnStartApp.SafeInvoke();
            GameServer.instance.Login(response => Apply(response, OnLogin));
        }

        /// <summary>
        /// The reply holds the profile (with the currency values at its top level), the shop catalogue
        /// and, while the player is in it, the tutorial.
        /// </summary>
        private void OnLogin(IDictionary<string, object> json)
        {
            var profileJson = json.GetChild<IDictionary<string, object>>("profile");
            profile = new Profile(profileJson);
            SyncController.instance.Init(profileJson);
            ShopController.instance.Init(json.GetChild<IDictionary<string, object>>("shop"));
            if (json.ContainsKey("tutorial"))
            {
                tutorial = new Tutorial(json.GetChild<IDictionary<string, object>>("tutorial"));
            }
            OnLoginSuccess.SafeInvoke();
            SceneLoader.instance.LoadMenu();
        }

        /// <summary>
        /// Ends the tutorial with the part the player kept from its crate and the name the player has taken; the reply
        /// holds the character with both. The player's rank counts from now on, and the main menu follows.
        /// </summary>
        public void CompleteTutorial(string name)
        {
            Request(r => GameServer.instance.CompleteTutorial(name, tutorial.choosedPart.id, r), json =>
            {
                tutorial = null;
                profile.character.Decode(json.GetChild<IDictionary<string, object>>("character"));
                profile.character.FireOnChanged();
                RankingController.instance.Refresh();
                GUIGame.instance.MainMenus();
            });
        }

        /// <summary>
        /// A transport error shows the error overlay; an "error" reply has been shown by GameServerBase
        /// already; any other reply is applied.
        /// </summary>
        private static void Apply(GameServerResponse response, Action<IDictionary<string, object>> apply)
        {
            if (response.isError)
            {
                ServerErrors.ShowError(response);
            }
            else if (!response.json.ContainsKey("error"))
            {
                apply.SafeInvoke(response.json);
            }
        }

        /// <summary>
        /// Runs one route with the connecting popup up until its reply has come. A "busy" reply (the server was
        /// still on another request of the player, so it ran nothing) sends the request again a moment later.
        /// </summary>
        private void Request(Action<Action<GameServerResponse>> route, Action<IDictionary<string, object>> apply)
        {
            GUIGame.instance.ShowConnectingPopup();
            route(response =>
            {
                GUIGame.instance.HideConnectingPopup();
                if (response.isBusy)
                {
                    MonoBehaviourUtils.WaitTime(this, BusyRetryDelay, () => Request(route, apply));
                    return;
                }
                Apply(response, apply);
            });
        }

        /// <summary>
        /// The reply holds the renamed character.
        /// </summary>
        public void RenameCharacter(string name)
        {
            Request(r => GameServer.instance.RenameCharacter(name, r), json =>
            {
                profile.character.Decode(json.GetChild<IDictionary<string, object>>("character"));
                profile.character.FireOnChanged();
            });
        }

        public void RegisterFacebook(string facebookId, string name, Action onRegistered)
        {
            Request(r => GameServer.instance.RegisterFacebook(facebookId, name, r), json => onRegistered());
        }

        /// <summary>
        /// The bought crate is opened at once; closing its frame returns to the shop.
        /// </summary>
        public void BuyCrate(string crateInfoName, SpecialOffer offer)
        {
            Request(r => GameServer.instance.BuyCrate(crateInfoName, offer, r), json =>
            {
                profile.unclaimedCrate = json.GetDecoding<Crate>("crate");
                MenuPlacement.instance.Check(null);
                GUIPopups.instance.HideAll();
                profile.OpenCrate();
                GUIGame.instance.ShowCrateFrame(() =>
                {
                    profile.unclaimedCrate = null;
                    MenuPlacement.instance.Check(null);
                    GUIGame.instance.ShowShopPopup();
                });
            });
        }

        /// <summary>
        /// Pays the unclaimed reward's price: the reward becomes the opened crate, whose rewards are shown.
        /// </summary>
        public void OpenCrate()
        {
            Request(GameServer.instance.OpenCrate, json =>
            {
                var crate = json.GetDecoding<Crate>("crate");
                profile.unclaimedReward = null;
                profile.unclaimedCrate = crate;
                OnCrateOpened.SafeInvoke(crate);
                RewardsController.instance.ShowCrate(crate);
            });
        }

        /// <summary>
        /// The caller clears the unclaimed crate or reward itself.
        /// </summary>
        public void CancelCrate()
        {
            Request(GameServer.instance.CancelCrate, null);
        }

        /// <summary>
        /// Puts the chosen crate part on the character, as the tutorial does locally.
        /// </summary>
        public void ApplyCrate(string partId)
        {
            Request(r => GameServer.instance.ApplyCrate(partId, r), json =>
            {
                var part = json.GetDecoding<CharacterPart>("part");
                // A part not claimed into the inventory yet goes straight onto the character.
                if (!profile.Equip(part))
                {
                    profile.character.ReplacePart(part);
                }
                profile.character.FireOnChanged();
                GUIGame.instance.MainMenus();
            });
        }

        public void ActionLevelUp(ProfileAction action)
        {
            Request(r => GameServer.instance.LevelUpAction(action.info.name, r), json =>
            {
                var after = json.GetDecoding<ProfileAction>("action");
                profile.ChangeAction(action, after);
                GUIGame.instance.ShowActionLevelUp(new ProfileActionLevelUpContainer(action, after));
            });
        }

        /// <summary>
        /// Sends the masteries as the player has set their points; the server takes the mastery points.
        /// </summary>
        public void ChangeMasteries()
        {
            Request(r => GameServer.instance.VerifyMasteriesChange(profile.masteries, r), json => profile.MasteriesVerified());
        }

        /// <summary>
        /// Puts an inventory part on the character once the server has; the worn part goes to the inventory.
        /// </summary>
        public void Equip(CharacterPart part)
        {
            Request(r => GameServer.instance.VerifyEquip(part.id, r), json =>
            {
                profile.Equip(part);
                profile.character.FireOnChanged();
            });
        }

        /// <summary>
        /// Takes an inventory part apart for mastery points.
        /// </summary>
        public void Disassemble(CharacterPart part)
        {
            Request(r => GameServer.instance.VerifyDisassemble(part.id, r), json =>
            {
                profile.inventory.RemovePart(part);
                ProfileLocalData.instance.RemoveFromNew(part);
                profile.CheckMasteryPointsReward(Reward.GetRewardDecodings(json, "rewards"));
            });
        }

        public void GetOpponent(bool reroll, Action<Character> onOpponent)
        {
            Request(r => GameServer.instance.Opponent(reroll, r), json => onOpponent(new Character(json.GetChild<IDictionary<string, object>>("opponent"))));
        }

        /// <summary>
        /// A battle against the player's loot opponent, with rewards when loot is set; once onBattle has it, its
        /// arena loads.
        /// </summary>
        public void StartRandomBattle(bool loot, Action<LootBattle> onBattle)
        {
            Request(r => { if (loot) GameServer.instance.LootBattle(r); else GameServer.instance.RandomBattle(r); },
                json => LoadBattle(new LootBattle(json.GetChild<IDictionary<string, object>>("battle")), onBattle));
        }

        public void StartRankedBattle(string groupId, string enemyId, Action<RankedBattle> onBattle)
        {
            Request(r => GameServer.instance.RankedBattle(groupId, enemyId, r),
                json => LoadBattle(new RankedBattle(json.GetChild<IDictionary<string, object>>("battle")), onBattle));
        }

        private static void LoadBattle<T>(T battle, Action<T> onBattle) where T : BaseBattle
        {
            onBattle(battle);
            SceneLoader.instance.LoadBattle(battle.location, null);
        }

        /// <summary>
        /// Completes the battle the arena has played: its rewards show, then the menu does. The server gives the
        /// loot crate, when asked for, as the unclaimed reward.
        /// </summary>
        public void CompleteRandomBattle(bool lootCrate)
        {
            var battle = BattleController.instance.battle;
            Request(r => GameServer.instance.CompleteRandomBattle(lootCrate, r), json =>
            {
                battle.ApplyChanges(json);
                profile.ApplyChanges(json.GetChild<IDictionary<string, object>>("profile"));
                if (json.ContainsKey("reward"))
                {
                    profile.unclaimedReward = json.GetDecoding<CrateReward>("reward");
                }
                if (battle is TutorialBattle)
                {
                    TutorialController.instance.NextStep();
                }
                RewardsController.instance.InitRewards(battle);
                if (RewardsController.instance.rewards.Any())
                {
                    RewardsController.instance.ShowBattleRewards();
                }
                else
                {
                    SceneLoader.instance.LoadMenu();
                }
            });
        }

        public void CompleteRankedBattle()
        {
            Request(GameServer.instance.CompleteRankedBattle, json =>
            {
                var rewards = Reward.GetRewardDecodings(json, "rewards");
                profile.CheckRankedReward(rewards);
                RankingController.instance.Refresh();
                RewardsController.instance.ShowRewardsList(rewards);
            });
        }

        /// <summary>
        /// onClan gets null while the player is in no clan.
        /// </summary>
        public void GetClan(Action<Clan> onClan)
        {
            Request(GameServer.instance.Clan, json =>
            {
                profile.UpdateClan(json.GetDecoding<Clan>("clan"));
                onClan(profile.clan);
            });
        }

        /// <summary>
        /// The player's clan screen, or while the player is in no clan the clan search with the suggested clans.
        /// </summary>
        public void ShowClans()
        {
            Request(GameServer.instance.Clan, json =>
            {
                if (json.ContainsKey("clan"))
                {
                    ShowClan(json);
                }
                else
                {
                    GUIGame.instance.ShowClanSearchScreen(json.GetDecodings<BaseClan>("clans").ToList());
                }
            });
        }

        public void ClanInfo(string clanId)
        {
            Request(r => GameServer.instance.ClanInfo(clanId, r), json => GUIGame.instance.ShowClanInfoPopup(json.GetDecoding<Clan>("clan")));
        }

        public void JoinClan(string clanId)
        {
            Request(r => GameServer.instance.JoinClan(clanId, r), ShowClan);
        }

        public void CreateClan(string name, IconInfo badge, CountryInfo country)
        {
            Request(r => GameServer.instance.CreateClan(name, badge, country, r), ShowClan);
        }

        /// <summary>
        /// Closes the popups over it, such as the clan info the player joined from.
        /// </summary>
        private void ShowClan(IDictionary<string, object> json)
        {
            profile.UpdateClan(json.GetDecoding<Clan>("clan"));
            GUIPopups.instance.HideAll();
            GUIGame.instance.ShowClanScreen(profile.clan);
        }

        public void LeaveClan(string clanId)
        {
            Request(r => GameServer.instance.LeaveClan(clanId, r), json =>
            {
                profile.UpdateClan(null);
                GUIGame.instance.MainMenus();
            });
        }

        /// <summary>
        /// The chat line comes back through the realtime server.
        /// </summary>
        public void WriteToClan(string text)
        {
            Request(r => GameServer.instance.WriteToClan(text, r), null);
        }

        /// <summary>
        /// Takes the part out of the clan storage into the inventory; the clan screen under the compare popup
        /// gets the clan without it.
        /// </summary>
        public void ClanGetFromStorage(string partId)
        {
            Request(r => GameServer.instance.GetFromStorage(partId, r), json =>
            {
                profile.inventory.AddPart(json.GetDecoding<CharacterPart>("part"), true);
                profile.UpdateClan(json.GetDecoding<Clan>("clan"));
                GUIPopups.instance.Hide(GUIGame.instance.characterPartComparePopup);
                GUIFrames.instance.GetCurrentFrame().SetViewsParams(new object[] { profile.clan });
            });
        }

        public void PlayerDetails(string playerId)
        {
            Request(r => GameServer.instance.PlayerDetails(playerId, r), json => GUIGame.instance.ShowProfilePreview(json.GetDecoding<Player>("player")));
        }
    }
}
