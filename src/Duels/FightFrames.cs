using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// The arena's end of a fight: a loot fight is completed on the server and its rewards show; a ranked one
	/// shows its result form, whose button completes it.
	/// </summary>
	public class FightFrames : MonoBehaviour
	{
		[SerializeField]
		private GUIFrameInfo _rankedFightWinFrame;

		/// <summary>
		/// Only a won fight takes the loot crate.
		/// </summary>
		public void EndLootFightPopup(Fight.FightResult result)
		{
			App.instance.CompleteRandomBattle(result.isPlayerWin);
		}

		public void ShowRankedFightWin()
		{
			GUIFrames.instance.Show(_rankedFightWinFrame, ShowOptions.Immediate);
		}
	}
}
