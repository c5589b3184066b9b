/*
 * Unity views and helpers that show a player's battle actions. The list and popup item views read
 * a ProfileAction from their bound item and compute display values such as damage, level progress
 * and multiplier text from it and the profile's character stats. A list item's click either
 * confirms a pending replacement or opens its context popup through ProfileActionsGUIView; context
 * popups register on enable so ProfileActionContextManager can close them in order. The level-up
 * view compares a before and after pair of actions.
 */
using DuelPvp;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;
using Vellatix.DuelsRequestData;
using Vellatix.DuelsResponseData;

namespace Vellatix.Duels
{
	public class ProfileActionBaseGUIListItemView : GUIItemView
	{
		public ProfileActionBase baseAction { get { return GetItem<ProfileActionBase>(); } }

		public BattleActionInfo info { get { return baseAction.info; } }

		public GUISpriteInfo icon { get { return info.Load<GUISpriteInfo>("Sprite"); } }

		/// <summary>
		/// Uses the DamageTypeInfo matching the action's damage type, or a random DamageTypeInfo
		/// when none matches.
		/// </summary>
		public DamageTypeInfo damageType { get { return DB.GetItems<DamageTypeInfo>().Where(dti => dti.damageType == info.damageType).FirstOrDefault() ?? DB.GetItems<DamageTypeInfo>().RandomItem(); } }

		public Color damageTypeColor { get { return damageType.color; } }

		public int amount { get { return baseAction.amount; } }

		public string actionName { get { return info.title_temp; } }
	}

	public class ProfileActionGUIItemView : ProfileActionBaseGUIListItemView
	{
		private ProfileAction _action;
		/// <summary>
		/// Casts the bound item on first read and caches it; OnUpdateItem clears the cache so a
		/// rebound item is cast again. If the item is not a ProfileAction the cast yields null and
		/// is retried on each read.
		/// </summary>
		public ProfileAction action { get { if (_action == null) { SetAction(baseAction as ProfileAction); } return _action; } }
		protected override void OnUpdateItem() { _action = null; }

		/// <summary>
		/// Affected stat value times the multiplier, rounded by Mechanics.RoundDamage; for example
		/// a stat of 40 and a multiplier of 1.5 round from 60. Returns 0 when the character has no
		/// such stat.
		/// </summary>
		public int damageValue { get
			{
				var characterStat = Singleton<App>.instance.profile.character.StatByInfo(action.affectedStat);
				if (characterStat == null) return 0;
				return Mechanics.RoundDamage(Singleton<App>.instance.profile.character.StatByInfo(action.affectedStat).value * action.multiplier); } }

		public int lvl { get { return action.lvl; } }
		public int nextLvl { get { return action.nextLvl; } }
		/// <summary>
		/// Owned amount over the level target, e.g. 4 of 10 gives 0.4; a nextLvl of 0, the Decode
		/// default, gives Infinity or NaN under float division.
		/// </summary>
		public float nextLvlProgress { get { return (float)amount / nextLvl; } }

		protected void SetAction(ProfileAction action)
		{
			_action = action;
		}
	}

	/// <summary>
	/// Tracks context popups in the order they were enabled. CloseOpened hides only the oldest one
	/// still open each call, dropping the closed and destroyed ones before it.
	/// </summary>
	public class ProfileActionContextManager : MonoBehaviour
	{
		static Queue<ProfileActionGUIListContext> opened = new Queue<ProfileActionGUIListContext>();

		public static void CloseOpened()
		{
			while (opened.Count > 0 && (opened.Peek() == null || !opened.Peek().gameObject.activeSelf))
				opened.Dequeue();
			if (opened != null && opened.Count > 0)
                opened.Dequeue().gameObject.SetActive(false);
		}

		/// <summary>
		/// Called on every enable, so a popup shown again is queued again; its older entry is
		/// dropped by CloseOpened once that popup is hidden.
		/// </summary>
		public static void Register(ProfileActionGUIListContext context)
		{
			opened.Enqueue(context);
		}
	}

	public class ProfileActionGUIListContextEvents : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IScrollHandler
	{
		/// <summary>
		/// Assigned in the Inspector; each is invoked when this object receives a pointer-down or a
		/// scroll event.
		/// </summary>
		[SerializeField] private UnityEngine.Events.UnityEvent _pointerDownEvent;
		[SerializeField] private UnityEngine.Events.UnityEvent _scrollEvent;

		#region IPointerDownHandler implementation

		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if (_pointerDownEvent != null)
				_pointerDownEvent.Invoke();
		}

		#endregion

		#region IScrollHandler implementation

		public void OnScroll(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if (_scrollEvent != null)
				_scrollEvent.Invoke();
		}

		#endregion
	}

	public class ProfileActionGUIListContext : MonoBehaviour
	{
		void OnEnable()
		{
			ProfileActionContextManager.Register(this);
		}
	}

	public class ProfileActionGUIListItemView : ProfileActionGUIItemView
	{
		private bool _isContextShow;
		public bool isContextShow { get { return _isContextShow; } }

		public bool isInHand { get { return action.isInHand; } }

		/// <summary>
		/// Does nothing without a ProfileActionsGUIView instance. In replace mode the clicked
		/// action is offered as the replacement; otherwise this view becomes the last selected one
		/// and shows its context.
		/// </summary>
		public void OnClick()
		{
			if (ProfileActionsGUIView.instance == null)
				return;

			if (ProfileActionsGUIView.instance.replaceMode)
			{
				ProfileActionsGUIView.instance.ConfirmReplacing(action);
			}
			else{
				ProfileActionsGUIView.instance.SetLastSelectedActionView(this);
				_isContextShow = true;
				UpdateItem();
			}
		}

		public void CloseContext()
		{
			_isContextShow = false;
			UpdateItem();
		}

		/// <summary>
		/// Closes this item's context before ProfileActionsGUIView enters replace mode with this
		/// action.
		/// </summary>
		public void StartReplacing()
		{
			CloseContext();

			ProfileActionsGUIView.instance.StartReplacing(action);
		}
	}

	public class ProfileActionGUIPopupItemView : ProfileActionGUIItemView
	{
		public string title { get { return info.title_temp; } }

		public CharacterStatInfo affectedStatInfo { get { return action.affectedStat; } }

		/// <summary>
		/// Multiplier as a percent with the custom "#" format, so 1.25 gives "125" and 0 gives an
		/// empty string.
		/// </summary>
		public string multiplierString { get { return (action.multiplier * 100).ToString("#"); } }

		public string valueDescritpion { get { return action.info.type == BattleValueType.Offensive ? DamageTypeInfo.ByDamageType(action.damageType).title_temp + " damage" : "heal";} }

		/// <summary>
		/// Upgradable once the owned amount reaches the level target, e.g. 10 of 10.
		/// </summary>
		public bool isUpgradable { get { return amount >= nextLvl; } }

		public bool isOffensive { get { return action.info.type == BattleValueType.Offensive;  } }

		#region MonoBehaiviour methods overriding

		/// <summary>
		/// Listens to the static OnActionChanged only while enabled, so a hidden popup holds no
		/// subscription.
		/// </summary>
		void OnEnable()
		{
			Profile.OnActionChanged += Profile_OnActionChanged;
		}

		void OnDisable()
		{
			Profile.OnActionChanged -= Profile_OnActionChanged;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// When the shown action is replaced through Profile.ChangeAction, the popup switches to
		/// the new action and refreshes.
		/// </summary>
		void Profile_OnActionChanged(ProfileAction originAction, ProfileAction newAction)
		{
			if (originAction == action)
			{
				SetAction(newAction);
				OnDataChanged();
			}
		}

		#endregion

		#region Public methods

		public void LevelUp()
		{
			Singleton<App>.instance.ActionLevelUp(action);
		}

		#endregion
	}

	/// <summary>
	/// Pairs an action's state before and after a level up for the level-up view.
	/// </summary>
	public class ProfileActionLevelUpContainer
	{
		public ProfileAction before;
		public ProfileAction after;

		public ProfileActionLevelUpContainer(ProfileAction before, ProfileAction after)
		{
			this.before = before;
			this.after = after;
		}
	}

	public class ProfileActionLevelUpGUIItemView : GUIItemView
	{
		private ProfileActionLevelUpContainer container { get { return GetItem<ProfileActionLevelUpContainer>(); } }

		public BattleActionInfo info { get { return container.before.info; } }

		public string title { get { return info.title_temp; } }

		public DamageTypeInfo damageType { get { return DB.GetItems<DamageTypeInfo>().Where(dti => dti.damageType== container.before.damageType).FirstOrDefault() ?? DB.GetItems<DamageTypeInfo>().RandomItem(); } }

		public CharacterStatInfo affectedStatInfo { get { return container.before.affectedStat; } }

		public string multiplierBeforeString { get { return (container.before.multiplier * 100).ToString("#"); } }

		public string multiplierAfterString { get { return (container.after.multiplier * 100).ToString("#"); } }

		/// <summary>
		/// As damageValue, 0 when the character lacks the affected stat.
		/// </summary>
		public int damageValueBefore { get { return Mechanics.RoundDamage((Singleton<App>.instance.profile.character.StatByInfo(container.before.affectedStat)?.value ?? 0) * container.before.multiplier); } }

		public int damageValueAfter { get { return Mechanics.RoundDamage((Singleton<App>.instance.profile.character.StatByInfo(container.after.affectedStat)?.value ?? 0) * container.after.multiplier); } }

		public string valueDescription { get { return container.before.info.type == BattleValueType.Offensive ? DamageTypeInfo.ByDamageType(container.before.damageType).title_temp + " damage" : "heal"; } }

		public bool isOffensive { get { return container.before.info.type == BattleValueType.Offensive; } }

		public Color damageTypeColor { get { return damageType.color; } }

		/// <summary>
		/// Hides the level-up display; nothing else is changed here.
		/// </summary>
		public void Skip()
		{
			Singleton<GUIGame>.instance.HideActionLevelUp();
		}
	}
}
