/*
 * Pre-battle versus screen for a BattleOpponentsPair item. It compares both characters' stats,
 * resistances and modifiers, can reroll a non-ranked opponent after a rewarded ad, and starts the
 * fight. StartBattle either asks App to create a battle and stores it in the cached pair, or loads
 * the battle scene. When SceneLoader reports a loaded scene, a coroutine waits for the battle and
 * BattleController, then initializes the battle, hides overlays and starts it.
 * BattleController.OnInited then sets canStart.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vellatix.Binding;

namespace Vellatix.Duels
{
	public class VersusGUIView : GUIItemView
	{
		[SerializeField] private GUIEffect _scrollEffect;
		[SerializeField, MessageDelegateSettings] private MessageDelegate[] _battleInitedMessages;

		/// <summary>
		/// Guards StartBattle against repeated calls and is reset only in OnShow.
		/// </summary>
		private bool _battleLoading;
		private BattleOpponentsPair _opponentsPair;

		public bool loading
		{
			get; private set;
		}

		public bool canStart
		{
			get; private set;
		}

		private BattleOpponentsPair opponenetsPair
		{
			get 
			{ 
				if ( _opponentsPair == null )
				{
					// GetItem is retried on each read until it returns a pair, which is then kept.
					_opponentsPair = GetItem<BattleOpponentsPair>();
				}
				return _opponentsPair;
			}
		}

		private BaseBattle battle
		{
			get { return opponenetsPair == null ? null : opponenetsPair.battle; }
		}

		public Character playerCharacter
		{
			get { return opponenetsPair.player1Character; }
		}

		public List<CharacterStat> playerStats
		{
			get { return playerCharacter.stats; } 
		}

		public string playerName
		{
			get { return playerCharacter.name; }
		}

		public Character opponentCharacter
		{
			get { return opponenetsPair.player2Character; }
		}

		public List<CharacterStat> opponentStats
		{
			get { return opponentCharacter.stats; }
		}

		public string opponentName
		{
			get { return opponentCharacter.name; }
		}

		public bool isDungeon
		{
			get { return battle is DungeonBattle; }
		}

		public bool canOpponentBeRerolled
		{
			// True only for a non-ranked pair that has no battle yet or has a loot battle.
			get { return opponenetsPair != null && opponenetsPair.ranked == false && (battle == null || battle is LootBattle); }
		}

		public CharacterInfo opponentCharacterInfo
		{
			get
			{
				if (isDungeon)
				{
					return (battle as DungeonBattle).dungeon.info.bossCharacter;
				}
				return GameDefaults.instance.defaultCharacterInfo;
			}
		}

		public List<ResistStatVersusWrapper> resistsList
		{ 
			get 
			{
				// One row per ResistanceAffixInfo in the DB, using each character's first
				// resistance with that info.
				var retValue = new List<ResistStatVersusWrapper>();

				foreach (var resistAffix in DB.GetItems<ResistanceAffixInfo>())
				{
					retValue.Add(new ResistStatVersusWrapper(resistAffix, 
						playerCharacter.resistances.Where(r => r.info == resistAffix).FirstOrDefault().value, 
						opponentCharacter.resistances.Where(r => r.info == resistAffix).FirstOrDefault().value));
				}

				// All rows share one scale: the largest value on either side, rounded up to a
				// multiple of 10. For example, 23 and 37 give 40, which replaces each row's own
				// max. Enumerable.Max needs at least one resistance info.
				var maxValue = Mathf.CeilToInt(retValue.Max(w => w.GetMaxPlayersValue()) / 10f) * 10;
				retValue.ForEach(w => w.UpdateMaxValue(maxValue));

				return retValue;
			}  
		}

		public List<BattleModifierVersusWrapper> modifiersList
		{
			get { 
				// Rows keep the fixed 200 scale of the three-argument constructor, so a value of
				// 50 fills a quarter.
				var retValue = new List<BattleModifierVersusWrapper>();

				foreach (var modifier in DB.GetItems<BattleResultModificatorInfo>())
				{
					retValue.Add(new BattleModifierVersusWrapper(modifier,
						playerCharacter.modifiers.Where(m => m.info == modifier).FirstOrDefault().value, 
						opponentCharacter.modifiers.Where(m => m.info == modifier).FirstOrDefault().value));
				}	

				return retValue;
			}
		}

		private void OnEnable()
		{
			// Both handlers are attached only while enabled, so scene loads and battle inits are
			// ignored while this view is inactive.
			BattleController.OnInited += BattleController_OnInited;
			SceneLoader.OnSceneLoaded += SceneLoader_OnSceneLoaded;
		}

		private void OnDisable()
		{
			BattleController.OnInited -= BattleController_OnInited;
			SceneLoader.OnSceneLoaded -= SceneLoader_OnSceneLoaded;
		}

		/// <summary>
		/// The guard and the pair cached by an earlier show are reset and an interstitial preloaded before the
		/// base show.
		/// </summary>
		protected override void OnShow()
		{
			_battleLoading = false;
			_opponentsPair = null;
			Singleton<Ads>.instance.LoadInterstitial();
            
			base.OnShow();
			
			// Waits frame by frame for the pair to become available, then invokes the configured
			// messages once.
			StartCoroutine("C_OpponentPairInited");
		}

		private IEnumerator C_OpponentPairInited()
		{
			while(opponenetsPair == null)
			{
				yield return null;
			}
			_battleInitedMessages.TryInvoke();
		}

		IEnumerator C_InitBattleController()
		{
			loading = true;
			OnDataChanged();

			// Polls every frame until both the battle and the BattleController singleton exist,
			// since Init needs both.
			while (battle == null)
			{
				yield return 0;
			}

			while (Singleton<BattleController>.instance == null)
			{
				yield return 0;
			}

			Singleton<BattleController>.instance.Init(battle);
			Singleton<GUIGame>.instance.HideVersusScreen();
			Singleton<GUIGame>.instance.HideLoadingOverlay();
            Singleton<GUIGame>.instance.HideConnectingPopup();

			Singleton<BattleController>.instance.StartBattle();
		}

		private void SceneLoader_OnSceneLoaded(SceneInfo sceneInfo)
		{
			StartCoroutine(C_InitBattleController());
		}

		private void BattleController_OnInited()
		{
			// Init has finished, so the screen leaves its loading state and allows starting.
			loading = false;
			canStart = true;
			OnDataChanged();
		}

		public void ScrollDetails()
		{
			if (_scrollEffect == null)
			{
				return;
			}

			// The flag passed to Play flips at the halfway point, so repeated calls alternate the
			// effect's direction.
			if (_scrollEffect.progress > 0.5)
			{
				_scrollEffect.Play(false);
			}
			else
			{
				_scrollEffect.Play(true);
			}
		}

		public void StartBattle()
		{
			if (_battleLoading)
			{
				return;
			}

			// Set before any request, so later taps return at once until the next show.
			_battleLoading = true;
			Singleton<GUIGame>.instance.ShowLoadingOverlay();

			if(battle == null)
			{
				if(opponenetsPair.ranked)
				{
					Singleton<App>.instance.StartRankedBattle(
						opponenetsPair.rank.group.id,
						opponenetsPair.rank.id,
						(RankedBattle rankedBattle) => {
							// Writes the field directly because the opponenetsPair read above has
							// already cached it.
							_opponentsPair.battle = rankedBattle;
							OnDataChanged();
						});
				}
				else
				{
					Singleton<App>.instance.StartRandomBattle(true, (LootBattle lootBattle) => {	
						_opponentsPair.battle = lootBattle;
						OnDataChanged();
					});
				}
			}
			else
			{
				// With a battle already present, only its location scene is loaded. The rest
				// follows from OnSceneLoaded.
				Singleton<SceneLoader>.instance.LoadBattle(battle.location, () => {
				});
			}
		}

		public void RerollCharacter()
		{
			Singleton<Ads>.instance.ShowRewarded(result =>
			{
				// Only a fully shown rewarded ad grants a new opponent. Any other result shows an
				// error overlay.
				if(result == Ads.RewardedResult.Showed)
				{
					Singleton<App>.instance.GetOpponent(true, (Character newOpponent) => 
					{
						// The new pair is built from the opponent alone and replaces the cached
						// pair along with any battle it held.
						_opponentsPair = BattleOpponentsPair.FromLootOpponent(newOpponent);
						OnDataChanged();
					});
				}
				else
				{
					Singleton<GUIGame>.instance.ShowErrorOverlay("You cant reroll opponent right now");
				}
			}
			);
		}

		/// <summary>
		/// One comparison row. Progress is the value over maxValue, 0 when maxValue is 0.
		/// </summary>
		public class StatVersusWrapper<T> where T: DBItem
		{
			public T statInfo
			{
				get; protected set;
			} 
			public float playerValue
			{
				get; protected set;
			}
			public float opponentValue
			{
				get; protected set;
			}
			public float maxValue
			{
				get; protected set;
			}
			public float progressPlayer
			{
				// With playerValue 15 and maxValue 40, the bar is 0.375.
				get { return maxValue == 0 ? 0 : playerValue / maxValue; }
			}
			public float progressOpponent
			{
				get { return maxValue == 0 ? 0 : opponentValue / maxValue; }
			}

			public StatVersusWrapper(T statInfo, float playerValue, float opponentValue, float maxValue)
			{
				this.statInfo = statInfo;
				this.playerValue = playerValue;
				this.opponentValue = opponentValue;
				this.maxValue = maxValue;
			}

			public float GetMaxPlayersValue()
			{
				// The larger of the two sides, which resistsList uses for the shared scale.
				return playerValue > opponentValue ? playerValue : opponentValue;
			}
		}

		public class ResistStatVersusWrapper : StatVersusWrapper<ResistanceAffixInfo>
		{
			public ResistStatVersusWrapper(ResistanceAffixInfo statInfo, float playerValue, float opponentValue, float maxValue)
				: base (statInfo, playerValue, opponentValue, maxValue)
			{}

			/// <summary>
			/// Per-row scale is the larger side rounded up to a multiple of 10, so 12 and 5 give
			/// 20. resistsList later overwrites it.
			/// </summary>
			public ResistStatVersusWrapper(ResistanceAffixInfo statInfo, float playerValue, float opponentValue)
				: this (statInfo, playerValue, opponentValue, 
					playerValue > opponentValue ? Mathf.CeilToInt(playerValue * 1f / 10f) * 10 : 
					Mathf.CeilToInt(opponentValue * 1f / 10f) * 10)
			{}

			public void UpdateMaxValue(float newMax)
			{
				maxValue = newMax;
			}
		}

		public class BattleModifierVersusWrapper : StatVersusWrapper<BattleResultModificatorInfo>
		{
			public BattleModifierVersusWrapper(BattleResultModificatorInfo statInfo, float playerValue, float opponentValue, float maxValue)
				: base (statInfo, playerValue, opponentValue, maxValue)
			{}

			/// <summary>
			/// Fixed maxValue of 200, so values above 200 give progress past 1.
			/// </summary>
			public BattleModifierVersusWrapper(BattleResultModificatorInfo statInfo, float playerValue, float opponentValue)
				: this (statInfo, playerValue, opponentValue, 200f)
			{}
		}
	}
}
