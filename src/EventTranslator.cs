/*
 * Registers Send as a receiver of _event while the component is enabled and removes it on disable;
 * Send invokes the _messages array.
 */
using UnityEngine;

namespace Vellatix
{
	public class EventTranslator : MonoBehaviour
	{
		[SerializeField]
		private EventDelegate _event;

		[SerializeField]
		[MessageDelegateSettings]
		private MessageDelegate[] _messages;

		private void Awake()
		{
			_event.Initialize();
		}

		private void OnEnable()
		{
			_event.AddReceiver(Send);
		}

		private void OnDisable()
		{
			_event.RemoveReceiver(Send);
		}

		public void Send()
		{
			_messages.Invoke();
		}
	}
}
