using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// The arena's director: replays the server's battle action by action on the two fighters, then lets the
	/// winner celebrate and hands the result on to the fight's frames.
	/// </summary>
	public class BattleController : Singleton<BattleController>
	{
		public static event Action OnInited;

		/// <summary>
		/// After each action has played, with that action.
		/// </summary>
		public static event Action<BattleAction> DamageDealt;

		[SerializeField]
		private BattleCharacterController _player1Controller;

		[SerializeField]
		private BattleCharacterController _player2Controller;

		[SerializeField]
		private FightFrames _fightFrames;

		/// <summary>
		/// Seconds of victory and defeat before the result shows.
		/// </summary>
		[SerializeField]
		private float _endDelay = 2f;

		public BattleCharacterController player1Controller
		{
			get { return _player1Controller; }
		}

		public BattleCharacterController player2Controller
		{
			get { return _player2Controller; }
		}

		public BaseBattle battle { get; private set; }

		public bool battleStarted { get; private set; }

		protected override BattleController GetThis()
		{
			return this;
		}

		public void Init(BaseBattle battle)
		{
			this.battle = battle;
			_player1Controller.Init(battle.player1Character, battle.player1Health);
			_player2Controller.Init(battle.player2Character, battle.player2Health);
			GUIGame.instance.ShowBattleScreen();
			OnInited.SafeInvoke();
		}

		public void StartBattle()
		{
			battleStarted = true;
			StartCoroutine(C_PlayBattle());
		}

		private IEnumerator C_PlayBattle()
		{
			// The fighters' animators set themselves up in their Start, before the next frame.
			yield return null;

			foreach (var action in battle.actions)
			{
				var actor = action.player == 1 ? _player1Controller : _player2Controller;
				var target = actor == _player1Controller ? _player2Controller : _player1Controller;
				yield return StartCoroutine(actor.PerformAction(action, target));
				DamageDealt.SafeInvoke(action);
			}

			var winner = battle.isWin ? _player1Controller : _player2Controller;
			var loser = battle.isWin ? _player2Controller : _player1Controller;
			winner.animator.PlayVictory();
			loser.animator.PlayDefeat();
			yield return new WaitForSeconds(_endDelay);

			if (battle is RankedBattle)
			{
				_fightFrames.ShowRankedFightWin();
			}
			else
			{
				_fightFrames.EndLootFightPopup(new Fight.FightResult { isPlayerWin = battle.isWin });
			}
		}
	}
}
