using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	/// <summary>
	/// The tutorial menu's steps: the tutorial's three battles in turn, then the choice of a part from its crate,
	/// then the name the player takes, which completes it.
	/// </summary>
	public class TutorialGUIView : GUIView
	{
		private const int BattleCount = 3;

		[SerializeField]
		private InputField _nameInputField;

		private TutorialController controller
		{
			get { return TutorialController.instance; }
		}

		private Tutorial tutorial
		{
			get { return controller.tutorial; }
		}

		/// <summary>
		/// The tutorial's battles done: those the server counted at login and those played since.
		/// </summary>
		public int step
		{
			get { return controller.isTutorialActive ? tutorial.index + controller.step : 0; }
		}

		public bool canFight
		{
			get { return controller.isTutorialActive && step < BattleCount; }
		}

		public bool canChoosePart
		{
			get { return controller.isTutorialActive && step >= BattleCount && tutorial.choosedPart == null; }
		}

		public bool canComplete
		{
			get { return controller.isTutorialActive && tutorial.choosedPart != null; }
		}

		/// <summary>
		/// The versus screen of the next battle, which the server has played out already.
		/// </summary>
		public void Fight()
		{
			if (canFight)
			{
				var battle = new[] { tutorial.battle1, tutorial.battle2, tutorial.battle3 }[step];
				GUIGame.instance.ShowVersusScreen(BattleOpponentsPair.FromBattle(battle));
			}
		}

		public void ChoosePart()
		{
			if (canChoosePart)
			{
				GUIGame.instance.ShowTutorialCrateScreen(tutorial.crate);
			}
		}

		/// <summary>
		/// With the name typed into the name field.
		/// </summary>
		public void Complete()
		{
			if (canComplete)
			{
				App.instance.CompleteTutorial(_nameInputField.text);
			}
		}
	}
}
