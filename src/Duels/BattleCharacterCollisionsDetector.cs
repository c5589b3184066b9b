/*
 * Forwards this object's trigger enter, exit and stay events, each with the other Collider, to
 * MessageDelegate lists set in the inspector. Handlers that take a Collider can then react to
 * contacts without their own collider callbacks.
 */
using UnityEngine;

namespace Vellatix.Duels
{
public class BattleCharacterCollisionsDetector : MonoBehaviour
{
	[SerializeField, MessageDelegateSettings( typeof( Collider ) )]
	MessageDelegate[] _triggerEnterMessages;

	[SerializeField, MessageDelegateSettings( typeof( Collider ) )]
	MessageDelegate[] _triggerExitMessages;
	[SerializeField, MessageDelegateSettings( typeof( Collider ) )]
	MessageDelegate[] _triggetStayMessages;

	void OnTriggerEnter(Collider other)
    {
		_triggerEnterMessages.TryInvoke( other );
    }

	void OnTriggerExit(Collider other)
    {
		_triggerExitMessages.TryInvoke( other );
	}

	void OnTriggerStay(Collider other)
    {
		_triggetStayMessages.TryInvoke( other );
    }
}
}
