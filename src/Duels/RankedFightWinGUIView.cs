/*
 * Presents the result of the current battle held by BattleController and lets the player finish it
 * through App. The battle is null when the current battle is not a RankedBattle.
 */
using System;
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Duels
{
	public class RankedFightWinGUIView : GUIView
	{
		public RankedBattle battle
		{
			get { return Singleton<BattleController>.instance.battle as RankedBattle; }
		}

		public bool isWin
		{
			get { return battle.isWin; }
		}

		public int mmrDelta
		{
			get { return battle.mmrDelta; }
		}

		public string mmrDeltaFormated
		{
			// Positive deltas get an explicit plus, so 15 becomes +15, while -8 and 0 keep their
			// own text.
			get { return  mmrDelta > 0? String.Format("+{0}", mmrDelta) : mmrDelta.ToString(); }
		}

		public int mmrTotal
		{ 
			get { return battle.mmrTotal; }
		}

		public Character winnerCharacter
		{
			// Null without a ranked battle; otherwise player1 on a win and player2 on a loss.
			get { return battle == null? null : isWin ? battle.player1Character : battle.player2Character; }
		}

		public void CompleteBattle()
		{
			Singleton<App>.instance.CompleteRankedBattle();
		}
	}
}
