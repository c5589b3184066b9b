/*
 * Presents a join or leave event as one line of text containing the member's name. isJoin picks
 * which of the two fixed sentences gets formatted.
 */
using UnityEngine;

namespace Vellatix.Duels
{
	public class ChatJoinLeaveMessageGUIView : GUIItemView
	{
		public ChatJoinLeaveMessageGUIView()
		{
		}

		ChatJoinLeaveMessage message
		{
			get { return this.GetItem<ChatJoinLeaveMessage>(); }
		}

		public bool isJoin
		{
			get { return this.message.isJoin; }
		}

		public string text
		{
			get
			{
				if (this.isJoin)
				{
					return string.Format("{0} has joined clan", this.message.name);
				}
				return string.Format("{0} leaved clan, what a dick", this.message.name);
			}
		}
	}
}
