using System;
using System.Collections.Generic;

namespace Vellatix
{
	/// <summary>
	/// The update callbacks of the receivers bound to one data source.
	/// </summary>
	public class DataEventReceivers
	{
		private readonly List<Action> _receivers = new List<Action>();

		public void Add(Action receiver)
		{
			_receivers.Add(receiver);
		}

		public void Remove(Action receiver)
		{
			_receivers.Remove(receiver);
		}

		public void Invoke()
		{
			// A copy, since a receiver may enable or disable others while it updates.
			foreach (var receiver in _receivers.ToArray())
			{
				receiver();
			}
		}
	}
}
