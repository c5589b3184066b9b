/*
 * Shows a single reward, passed either as the first popup argument or taken from the GUIListItem
 * on the same object. OnParams records the reward and, for character-part rewards, its part.
 * Without a usable reward it calls Take at once. Take asks RewardsController for the next reward
 * and closes this popup or frame.
 */
using System;
using UnityEngine;

namespace Vellatix.Duels
{
	public class RewardGUIView : GUIView
	{
		[SerializeField] private GUIEffect _effect;

		private Action onClose;
		private Reward _reward;
		private CharacterPart _part;
		private ProfileAction _action;

		public Reward reward
		{
			get
			{ 
				// Falls back to the list item's Reward when none was passed, and keeps a non-null
				// result.
				if ( _reward == null )
				{
					var listItem = GetComponent<GUIListItem>(); 
					_reward = listItem == null? null : listItem.item as Reward;
				} 
				return _reward; 
			}
		}

		public CharacterPart part
		{
			get { return _part; }
		}

		public ProfileAction action
		{
			get { return _action; }
		}

		public bool isPart
		{
			get { return _part != null; }
		}

		public bool isAction
		{
			get { return _action != null; }
		}

		public bool isMasteryPoint
		{
			get { return reward is MasteryPointReward; } 
		}

		public bool isKeys
		{
			get { return reward is KeyReward; }
		}

		public bool isRelegation
		{
			get { return reward is RelegationReward; }
		}

		public bool isWinstreakReward
		{ 
			get { return reward.isWinstreakReward; }
		}

		public object rewardItem
		{
			get { return isPart ? _part : null; }
		}

		public DivisionInfo newDivision
		{
			get { return isRelegation ? (_reward as RelegationReward).divisionInfo : null; }
		}

		public LeagueInfo newLeague
		{
			get { return newDivision.league; }
		}

		public string newLeagueName 
		{
			get { return isRelegation ? newDivision.title : "NONE"; }
		}

		public int newDivisionLeagueIndex
		{
			// indexInLeague is zero-based, so the first division shows as 1.
			get { return newDivision.indexInLeague + 1; }
		}

		public int keysAmount
		{ 
			get  { return isKeys ? (_reward as KeyReward).amount : 0; }
		}

		public override void OnParams(object[] args)
		{
			base.OnParams(args);

			if (args.Length == 0)
			{
				Take(); 
				return;
			} 

			_reward = args[0] as Reward;

			// Tests the property rather than the argument, so a Reward on a GUIListItem is still
			// used when args[0] is not a Reward.
			if (reward == null) 
			{
				Take();
				return;
			}

			// Cleared first so a reused view does not keep the part from an earlier reward.
			_part = null;
			if (reward is CharacterPartReward)
			{
				_part = (reward as CharacterPartReward).characterPart;
			}

			if (args.Length > 1)
			{
				onClose = args[1] as Action;
			}
		}

		protected override void OnShow()
		{
			base.OnShow();

			if (_effect != null)
			{
				_effect.Play(true);
			}
		}

		public void Take()
		{
			Singleton<RewardsController>.instance.ShowNext();
			
			if (GetComponent<GUIPopup>() != null)
			{
				GUIPopups.instance.Hide(GetComponent<DBResource>().item as GUIPopupInfo);
			}
			else if (GetComponent<GUIFrame>() != null)
			{
				GetComponent<GUIFrame>().Close();
			}
		}
	}
}
