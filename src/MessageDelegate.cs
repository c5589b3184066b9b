using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Serializable form that names a scene object plus one of its public methods.
	/// </summary>
	[Serializable]
	public class MessageDelegate : MessageDelegateBase
	{
		[SerializeField]
		private UnityEngine.Object _target;

		[SerializeField]
		private string _methodName;

		[SerializeField]
		private int _argsCount;

		public override int GetArgsCount()
		{
			return _argsCount;
		}

		public override object GetTarget()
		{
			return _target;
		}

		public override string GetMemberName()
		{
			return _methodName;
		}
	}
}
