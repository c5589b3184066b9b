/*
 * Popup view that compares a newly received part with the equipped part of the same type and marks
 * which affixes and modifiers on either side beat the other. OnParams takes an optional callback
 * as the second argument. Ok runs that callback and then hides the popup.
 */
using System;
using UnityEngine;
using System.Linq;

namespace Vellatix.Duels
{
	public class CharacterPartCompareGUIView : GUIItemView
	{
		private Action _onOk;

		public CharacterPartCompareGUIView()
		{
			
		}

		protected override void OnShow()
		{
			base.OnShow();
		}

		protected override void OnHide()
		{
			base.OnHide();
		}

		public override void OnParams(params object[] args)
		{
			base.OnParams(args);
			if (args.Length > 1 && args[1] is Action)
			{
				this._onOk = (Action) args[1];
			}
		}

		/// <summary>
		/// Each read also removes the part from the profile's new-items list. Reading existedPart,
		/// or calling GetOtherPart, triggers that removal too.
		/// </summary>
		public CharacterPart newPart
		{
			get
			{
				Singleton<ProfileLocalData>.instance.RemoveFromNew(this.GetItem<CharacterPart>());
				return this.GetItem<CharacterPart>();
			}
		}

		public CharacterPart existedPart
		{
			get { return Singleton<App>.instance.profile.character.PartByType(this.newPart.info.type); }
		}

		public void Ok()
		{
			if (this._onOk != null)
			{
				CommonUtils.SafeInvoke(this._onOk);
			}
			GUIPopups.instance.Hide(DBUtils.GetDBItem<IGUIFormInfo>(this));
		}

		public void Exchange()
		{
			Singleton<App>.instance.ClanGetFromStorage(this.newPart.id);
		}

		/// <summary>
		/// Returns the opposite part of the pair, or null when part is neither of the two.
		/// </summary>
		private CharacterPart GetOtherPart(CharacterPart part)
		{
			return this.newPart != part ? this.existedPart != part ? null : this.newPart : this.existedPart;
		}

		public bool IsBetter(CharacterPart part, ResistanceAffix affix)
		{
			var otherPart = GetOtherPart(part);
			if (otherPart == null)
			{
				return false;
			}
			// An affix that the other part lacks counts as better. Affixes are matched by their
			// info, and an equal value is not better.
			var existedAffix = otherPart.resistances.Where(a => a.info == affix.info).FirstOrDefault();
			return existedAffix == null || affix.value > existedAffix.value;
		}

		public bool IsBetter(CharacterPart part, BattleResultModificator modificator)
		{
			var otherPart = GetOtherPart(part);
			if (otherPart == null)
			{
				return false;
			}
			var existedModificator = otherPart.battleResultModifiers.Where(m => m.info == modificator.info).FirstOrDefault();
			return existedModificator == null || modificator.value > existedModificator.value;
		}
	}
}
