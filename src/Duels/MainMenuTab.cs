/*
 * Data asset for one main-menu tab: its frame, icon, optional tutorial lock and notice.
 */
using Vellatix.Duels.Notices;
using UnityEngine;

namespace Vellatix.Duels
{
	public class MainMenuTab : ScriptableObject
	{
		[NotNullField]
		public GUIFrameInfo frame;
		[NotNullField]
		public Sprite icon;
		public LocalTutorialFrameBaseStepInfo lockedByTutorialStep;
		[NotNullField]
		public NoticeInfo noticeInfo;

	}
}
