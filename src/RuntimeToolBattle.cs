/*
 * Debug button that ends the current loot fight as a player loss through the first FightFrames
 * found in the scene.
 */
using Vellatix;
using UnityEngine;

public class RuntimeToolBattle : RuntimeTool
{
	public override void Show()
	{
		if(Button("End battle"))
		{
			var frameController = Object.FindObjectOfType<Vellatix.Duels.FightFrames>();
			frameController.EndLootFightPopup(new Vellatix.Duels.Fight.FightResult() { isPlayerWin = false });
		}
	}
}
