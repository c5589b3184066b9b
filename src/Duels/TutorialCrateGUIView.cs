using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Duels
{
	/// <summary>
	/// The tutorial's part crate: its parts, one of which the player keeps (CharacterPartGUIView.Apply).
	/// </summary>
	public class TutorialCrateGUIView : GUIItemView
	{
		public List<CharacterPart> parts
		{
			get { return GetItem<Crate>().rewards.OfType<CharacterPartReward>().Select(r => r.characterPart).ToList(); }
		}
	}
}
