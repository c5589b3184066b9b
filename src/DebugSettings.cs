/*
 * Lets a type expose serializable debug settings, here one log flag.
 */
using System;

namespace Vellatix {
	public interface IDebuggable {
		DebugSettings debugSettings { get; }
	}

	[Serializable]
	public struct DebugSettings {
		public bool log;
	}
}
