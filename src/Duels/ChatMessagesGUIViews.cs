/*
 * Generic chat view exposing the bound message's author, role, player flag and avatar. One
 * subclass adds the text of a player message, and the other adds the part shared in a part
 * message.
 */
using Vellatix.Duels;
using UnityEngine;

namespace Vellatix.Duels
{
	public class ChatMessageGUIView<T> : GUIItemView where T : ChatMessage
	{
		public ChatMessageGUIView()
		{
			
		}

		protected T message
		{
			get { return this.GetItem<T>(); }
		}

		public string author
		{
            get { return this.message.author; }
		}

		public string role
		{
			get { return this.message.role; }
		}

		public bool isPlayer
		{
			get
			{
                return this.message.isPlayer;
			}
		}

		/// <summary>
		/// The URL comes from ImagesLoader and is keyed by the sender's id.
		/// </summary>
		public string avatarUrl
		{
            get { return Singleton<ImagesLoader>.instance.GetRandomUrl(this.message.id); }
		}
	}

	public class ChatPlayerMessageGUIView : ChatMessageGUIView<ChatPlayerMessage>
	{
		public ChatPlayerMessageGUIView()
		{
		}

		public string msg
		{
            get { return this.message.msg; }
		}
	}

	public class ChatPartMessageGUIView : ChatMessageGUIView<ChatPartMessage>
	{
		public ChatPartMessageGUIView()
		{
			
		}

		public CharacterPart part
		{
            get { return this.message.part; }
		}

		public CharacterPartInfo info
		{
			get { return this.part.info; }
		}
		
	}
}
