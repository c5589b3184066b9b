using System;

namespace Vellatix.Duels
{
	/// <summary>
	/// Something that runs out after timeLeft seconds and tells when that time changes.
	/// </summary>
	public interface ITimeProvider
	{
		int timeLeft { get; }
		event Action<ITimeProvider> updateTime;
	}
}
